// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// MediaKindGroupDescription: groups media items by their kind (pictures, videos, music ...).

using System.ComponentModel;
using System.Globalization;
using Ellemex.Framework.SmmContracts.MediaLibrary;

namespace Elnolin.Sdk.ViewModels
{
    public class MediaKindGroupDescription : GroupDescription
    {
        public override object GroupNameFromItem(object item, int level, CultureInfo culture)
        {
            var mediaItem = item as IMediaItemBase;
            return mediaItem == null ? null : (object)mediaItem.MediaKind;
        }
    }
}
