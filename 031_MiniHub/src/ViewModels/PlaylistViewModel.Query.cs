using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Elnolin.Sdk.ViewModels;

namespace MiniHub.ViewModels
{
    public partial class PlaylistViewModel
    {
        /// <summary>
        /// The files of the current playlist (none while no playlist is set).
        /// </summary>
        private static IQueryable<LibraryItemViewModel> PlaylistQuery(MediaLibrary mediaLibrary)
        {
            var playlist = CurrentPlaylist;
            var entities = mediaLibrary.Entities;
            var fileKeys = entities.PlaylistFile.Where(item => playlist != null && item.FKPlaylist == playlist.PKPlaylist).Select(item => item.FKFile).ToList();
            return entities.File.Where(f => fileKeys.Contains(f.PKFile)).Select(f => new LibraryItemViewModel(f));
        }
    }
}
