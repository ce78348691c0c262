// Example host: its playlist view mode ("PluginHost.Playlist"), which a sidebar playlist opens
// (SidebarItem.ItemContext, an IPlaylistViewModel). Opening an outside player's playlist
// (ExternalPlaylistViewModel) has it read its tracks, which PlaylistView lists.

using Ellemex.Framework.MediaLibrary;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.ExternalPlaylist;
using Elnolin.Sdk.ViewModels;

namespace PluginHost
{
    [ExportViewModel(ViewModeName)]
    public class PlaylistViewModel : MainViewModelBase
    {
        public const string ViewModeName = "PluginHost.Playlist";

        public override string Title
        {
            get
            {
                var playlist = ItemContext as IPlaylistViewModel;
                return playlist == null ? null : playlist.PlaylistName;
            }
        }

        protected override LibraryAdapter LibraryAdapter
        {
            get { return null; }
        }

        protected override void OnActivated()
        {
            Open(ItemContext);
        }

        protected override void OnItemContextChanged(object oldValue, object newValue)
        {
            ReportPropertyChanged("Title");
            if (IsActive)
            {
                Open(newValue);
            }
        }

        private static void Open(object playlist)
        {
            var externalPlaylist = playlist as ExternalPlaylistViewModel;
            if (externalPlaylist != null)
            {
                externalPlaylist.OnActivated();
            }
        }
    }
}
