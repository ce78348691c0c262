using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Elnolin.Sdk.ViewModels;

namespace MiniHub.ViewModels
{
    public partial class PlaylistViewModel
    {
        /// <summary>
        /// The files of the current playlist's queue entries (none while no playlist is set); while
        /// offline files are hidden, only entries that are not deleted.
        /// </summary>
        private IQueryable<LibraryItemViewModel> PlaylistQuery(MediaLibrary mediaLibrary)
        {
            var playlist = CurrentPlaylist;
            var entities = mediaLibrary.Entities;
            var hideOfflineFiles = Properties.Settings.Default.HideOfflineFiles;
            var fileKeys = entities.FileInQueue.Where(item => playlist != null && item.FKQueue == playlist.PKPlaylist && (!hideOfflineFiles || item.StateInternal != (int)ItemState.Deleted))
                .Select(item => item.FilePropertyId).ToList();
            return entities.File.Where(f => fileKeys.Contains(f.PKFile)).Select(f => new LibraryItemViewModel(f));
        }
    }
}
