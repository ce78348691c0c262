/*
 * A sidebar item for one playlist, with a fixed icon, an imported context menu and a localized
 * tooltip naming the playlist. A PropertyBinding on the view model's PlaylistName re-formats the
 * tooltip whenever the name changes. Dispose releases that binding.
 */
using System;
using System.Windows.Controls;

using EvdaZa;

using Elnolin.Plugins.ExternalPlaylist.Resources;
using Elnolin.Sdk;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Plugins.ExternalPlaylist.ViewModels
{
    public class ITunesPlaylistSidebarItem : PlaylistSidebarItem, IDisposable
    {
        #region Fields

        private PropertyBinding<string> playlistNameBinding;

        #endregion

        #region Constructors

        public ITunesPlaylistSidebarItem(IPlaylistViewModel viewModel)
            : base("pack://application:,,,/MediaHub.Sdk;Component/Resources/Icons/music_playlist_itunes_16.png", viewModel)
        {
            // Looks up the export under this contract name, which SidebarItemContextMenu provides
            // as non-shared, so each item gets its own menu. The value is null if nothing is
            // exported.
            this.ContextMenu = CompositionHelper.Default.Container.GetExportedValueOrDefault<ContextMenu>("ExternalPlaylistSidebarItem.ContextMenu");
            this.playlistNameBinding = new PropertyBinding<string>(viewModel, "PlaylistName");
            this.playlistNameBinding.ValueChanged += this.playlistNameBinding_ValueChanged;
            this.ToolTip = String.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.IDS_EXTERNALPLAYLISTPLUGIN_TOOLTIP_ITUNES, this.playlistNameBinding.Value);
        }

        #endregion

        private void playlistNameBinding_ValueChanged(object sender, PropertyChangedEventArgs<string> e)
        {
            this.ToolTip = String.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.IDS_EXTERNALPLAYLISTPLUGIN_TOOLTIP_ITUNES, e.NewValue);
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.playlistNameBinding != null)
                {
                    this.playlistNameBinding.Dispose();
                    // Clearing the field makes a second Dispose do nothing.
                    this.playlistNameBinding = null;
                }
            }
        }

        #endregion
    }
}
