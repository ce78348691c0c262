/*
 * Context menu exported under the contract that ITunesPlaylistSidebarItem imports. NonShared makes
 * each import build a new menu, so no two sidebar items share one.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace Elnolin.Plugins.ExternalPlaylist.Views
{
    /// <summary>
    /// Interaction logic for SidebarItemContextMenu.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("ExternalPlaylistSidebarItem.ContextMenu", typeof(ContextMenu))]
    public partial class SidebarItemContextMenu
    {
        public SidebarItemContextMenu()
        {
            this.InitializeComponent();
        }
    }
}
