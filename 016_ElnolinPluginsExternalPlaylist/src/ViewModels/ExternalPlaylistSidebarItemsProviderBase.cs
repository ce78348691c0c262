/*
 * Base for sidebar providers that list the playlists of one external playlist source. The
 * constructor wires the source's added and removed events and starts the source only when the
 * visibility setting is on. Afterwards the source is started or stopped whenever that setting
 * changes. Changes are applied to a sorted collection on the application dispatcher, and Items
 * exposes it wrapped through the subclass's generator.
 */
namespace Elnolin.Plugins.ExternalPlaylist.ViewModels
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;

    using EvdaZa;

    using Elnolin.Sdk.ExternalPlaylist;
    using Elnolin.Sdk.ExternalPlaylist.PlaylistProvider;
    using Elnolin.Sdk.Interfaces;
    using Elnolin.Sdk.Properties;
    using Elnolin.Sdk.ViewModels;

    #endregion

    public abstract class ExternalPlaylistSidebarItemsProviderBase : IItemsProvider, IDisposable
    {
        #region Fields

        private readonly ObservableWrappedCollection<IPlaylistViewModel, SidebarItem> items;
        private readonly ObservableCollection<IPlaylistViewModel> playlists = new ObservableCollection<IPlaylistViewModel>();

        private readonly IPlaylistProvider playlistProvider;

        #endregion

        #region Constructors

        protected ExternalPlaylistSidebarItemsProviderBase(IPlaylistProvider playlistProvider, Func<IPlaylistViewModel, SidebarItem> sidebarItemGenerator)
        {
            if (playlistProvider == null)
                throw new ArgumentNullException("playlistProvider");

            // Setup PlaylistProvider
            playlistProvider.PlaylistAdded += this.playlistProvider_PlaylistAdded;
            playlistProvider.PlaylistRemoved += this.playlistProvider_PlaylistRemoved;
            // Handlers are attached before Initialize and Start, so playlists reported as soon as
            // the source starts are not missed.
            playlistProvider.Initialize(Application.Current.Dispatcher);

            if (CommonSettings.Instance.AreExternalPlaylistsVisible)
                playlistProvider.Start();

            CommonSettings.Instance.PropertyChanged += this.CommonSettings_PropertyChanged;
            this.playlistProvider = playlistProvider;

            this.items = new ObservableWrappedCollection<IPlaylistViewModel, SidebarItem>(this.playlists, sidebarItemGenerator);

            Application.Current.Exit += this.OnAppExit;
        }

        #endregion

        #region IItemsProvider Members

        public IList Items
        {
            get { return this.items; }
        }

        #endregion

        #region Event Handler

        private void CommonSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("AreExternalPlaylistsVisible"))
            {
                if (CommonSettings.Instance.AreExternalPlaylistsVisible)
                {
                    this.playlistProvider.Start();
                }
                else
                {
                    this.playlistProvider.Stop();
                }
            }
        }

        private void playlistProvider_PlaylistRemoved(object sender, PlaylistChangedEventArgs e)
        {
            // BeginInvoke queues the change onto the application dispatcher, so the collection is
            // only touched on that dispatcher's thread, whichever thread raised the event.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => this.playlists.Remove(e.Playlist)));
        }

        private void playlistProvider_PlaylistAdded(object sender, PlaylistChangedEventArgs e)
        {
            // The index is the count of existing entries that sort before or equal to the new one.
            // Non-auto playlists come before auto-playlists, and names follow current-culture
            // order within each group. Every insertion goes through here, so the list stays sorted
            // and the count is a valid position. Example: for [Alpha, Gamma, auto Beta] and a new
            // non-auto Beta, only Alpha counts, so index 1 gives [Alpha, Beta, Gamma, auto Beta].
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Calculate insert position

                var index = this.playlists.Count(list =>
                {
                    var a = list as IExternalPlaylistViewModel;
                    var b = e.Playlist as IExternalPlaylistViewModel;

                    // If either playlist is not an IExternalPlaylistViewModel, the grouping is
                    // skipped and only names decide.
                    if (a != null && b != null)
                    {
                        // Insert non auto-playlist before auto-playlist
                        if (!a.IsAutoPlaylist && b.IsAutoPlaylist)
                            return false;

                        if (a.IsAutoPlaylist && !b.IsAutoPlaylist)
                            return true;
                    }

                    // Using <= 0 places a new playlist after existing ones with the same name.
                    return String.Compare(list.PlaylistName, e.Playlist.PlaylistName, StringComparison.CurrentCulture) <= 0;
                });

                this.playlists.Insert(index, e.Playlist);
            }));
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This runs on an explicit Dispose and also from OnAppExit. It detaches from the
                // application and settings events and disposes the source.
                Application.Current.Exit -= this.OnAppExit;
                CommonSettings.Instance.PropertyChanged -= this.CommonSettings_PropertyChanged;
                if (this.playlistProvider != null)
                    this.playlistProvider.Dispose();
            }
        }

        private void OnAppExit(object sender, EventArgs e)
        {
            this.Dispose();
        }
    }
}
