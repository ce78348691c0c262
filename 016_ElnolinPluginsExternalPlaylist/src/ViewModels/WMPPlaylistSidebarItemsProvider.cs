/*
 * Sidebar provider exported to Sidebar.Playlists. Its parameterless importing constructor creates
 * its own WMPPlaylistProvider and wraps each playlist view model in a WMPPlaylistSidebarItem.
 */
using System.ComponentModel.Composition;

using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.ExternalPlaylist.PlaylistProvider;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Plugins.ExternalPlaylist.ViewModels
{
    [ExportSidebarItemsProvider("Sidebar.Playlists", 2000)]
    public class WMPPlaylistSidebarItemsProvider : ExternalPlaylistSidebarItemsProviderBase
    {
        [ImportingConstructor]
        public WMPPlaylistSidebarItemsProvider()
            : base(new WMPPlaylistProvider(), item => new WMPPlaylistSidebarItem(item))
        {
        }
    }
}
