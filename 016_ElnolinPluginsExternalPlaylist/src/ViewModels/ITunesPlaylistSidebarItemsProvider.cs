/*
 * Sidebar provider exported to Sidebar.Playlists. Its parameterless importing constructor creates
 * its own ITunesPlaylistProvider and wraps each playlist view model in an
 * ITunesPlaylistSidebarItem.
 */
using System.ComponentModel.Composition;

using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.ExternalPlaylist.PlaylistProvider;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Plugins.ExternalPlaylist.ViewModels
{
    [ExportSidebarItemsProvider("Sidebar.Playlists", 1000)]
    public class ITunesPlaylistSidebarItemsProvider : ExternalPlaylistSidebarItemsProviderBase
    {
        [ImportingConstructor]
        public ITunesPlaylistSidebarItemsProvider()
            : base(new ITunesPlaylistProvider(), item => new ITunesPlaylistSidebarItem(item))
        {
        }
    }
}
