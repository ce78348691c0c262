// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// PlaylistSidebarItem: the sidebar entry of a playlist, with its icon (a pack URI) and the
// playlist's view model as ItemContext.

using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Elnolin.Sdk.ViewModels
{
    public class PlaylistSidebarItem : SidebarItem
    {
        private readonly string iconUri;

        public PlaylistSidebarItem(string iconUri, IPlaylistViewModel viewModel)
        {
            this.iconUri = iconUri;
            this.ItemContext = viewModel;
        }

        public ImageSource Icon
        {
            get { return new BitmapImage(new Uri(this.iconUri)); }
        }
    }
}
