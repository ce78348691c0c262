using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Elnolin.Sdk.ViewModels;

namespace MiniHub.ViewModels
{
    public partial class MarkedViewModel
    {
        /// <summary>
        /// The marked (flagged) files of the context's media kinds; Mixed stands for the music.
        /// While offline files are hidden, only those whose media item is not deleted. Null while no
        /// media kinds are set.
        /// </summary>
        private IQueryable<LibraryItemViewModel> MainQuery(MediaLibrary mediaLibrary)
        {
            if (MediaKinds == null)
            {
                return null;
            }

            var kinds = MediaKinds.Contains(MediaKind.Mixed) ? new[] { MediaKind.Music } : MediaKinds.ToArray();
            var entities = mediaLibrary.Entities;
            var hideOfflineFiles = Properties.Settings.Default.HideOfflineFiles;
            var flagged = entities.MediaItem.Where(item => item.Flagged && (!hideOfflineFiles || item.StateInternal != (int)ItemState.Deleted))
                .Select(item => item.PKMediaItem).ToList();
            return entities.File.Where(f => flagged.Contains(f.PKFile) && kinds.Contains(f.MediaKind))
                .Select(f => new LibraryItemViewModel(f));
        }
    }
}
