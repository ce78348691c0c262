// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// DeleteHelperBase: deletes media items' files for a view: the files of the items that are on
// disk go to the recycle bin (EvdaZa.RecycleBin, with the active window as owner); true when the
// shell did it.

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using EvdaZa;
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;

namespace Elnolin.Sdk.Helper
{
    public abstract class DeleteHelperBase
    {
        protected bool DeleteItemInternal(IUIMediaItem mediaItem)
        {
            return DeleteItemsInternal(new[] { mediaItem });
        }

        protected bool DeleteItemsInternal(IEnumerable<IUIMediaItem> items)
        {
            var paths = items.Where(item => item != null && item.Uri != null && item.Uri.IsFile && System.IO.File.Exists(item.Uri.LocalPath))
                .Select(item => item.Uri.LocalPath).Distinct().ToList();
            return paths.Count > 0 && RecycleBin.Recycle(paths, Application.Current.FindActiveWindow());
        }
    }
}
