/*
 * Narrows a smart album to photos and videos. It supplies the lower-case names of the Picture and
 * Video media kinds and a fixed content type string to the base view model.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Ellemex.MediaLibrary;

namespace MiniHub.ViewModels
{
    public abstract class PhotoVideoSmartAlbumViewModelBase : SmartAlbumViewModelBase
    {
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "MediaKindString is a lower case string in db")]
        public override IEnumerable<string> MediaKindStrings
        {
            get
            {
                // Builds a two-element array of lower-cased enum names; a new array is made on
                // each read.
                return new[] { MediaKind.Picture, MediaKind.Video }
                    .Select(kind => kind.ToString().ToLowerInvariant())
                    .ToArray();
            }
        }

        protected override string ContentType
        {
            get
            {

                return "ContentType.ImageVideo";
            }
        }
    }
}
