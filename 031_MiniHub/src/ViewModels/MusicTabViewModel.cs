/*
 * Builds and refreshes the music tab's entry list. Activation loads the library's playlists when
 * no entries exist. Library updates reload them while the tab is active, and while it is inactive
 * they drop the entries so the next activation rebuilds them. LoadPlaylists queries through the
 * local library's BeginInvoke, then on the dispatcher either recounts the existing entries or
 * rebuilds the list. The list holds fixed entries, then the library playlists, then the items of
 * the two external providers. The isActive flag and musicCollection, where null means the list
 * must be built, are the state these paths share.
 */
namespace MiniHub.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    using MiniHub.Properties;
    using MiniHub.Resources;
    using MiniHub.Views;

    using Ellemex.Framework.MediaLibrary;
    using Ellemex.Framework.SmmContracts.MediaLibrary;

    using Elnolin.Sdk.ExternalPlaylist.PlaylistProvider;
    using Elnolin.Sdk.ViewModels;

    /// <summary>
    /// The music tab: music browsing, the marked songs, the music smart playlists (as the settings
    /// offer them), the library's playlists and the playlists of iTunes and Windows Media Player,
    /// which follow their players as they come and go.
    /// </summary>
    [System.ComponentModel.Composition.Export]
    internal class MusicTabViewModel : TabViewModelBase, ITabViewModel
    {
        /// <summary>
        /// Their Items are appended after the library entries in this order: iTunes first, then
        /// Windows Media Player.
        /// </summary>
        private readonly ExternalPlaylistProvider[] externalPlaylists =
        {
            new ExternalPlaylistProvider(new ITunesPlaylistProvider()),
            new ExternalPlaylistProvider(new WMPPlaylistProvider())
        };

        /// <summary>
        /// Null before the first build and after an update that arrives while the tab is inactive.
        /// </summary>
        private ICollectionView musicCollection;

        /// <summary>
        /// The playlists the current entries were built from, compared against each new load.
        /// </summary>
        private IList<Playlist> playlists;

        private bool isActive;

        public override ICollectionView TabEntries
        {
            get { return this.musicCollection; }
        }

        /// <summary>
        /// When entries already exist, activation shows them as they are and loads nothing.
        /// </summary>
        public void OnActivated()
        {
            this.isActive = true;
            if (this.musicCollection == null)
            {
                MediaLibraries.LocalLibrary.BeginInvoke(this.LoadPlaylists);
            }
        }

        public void OnDeactivated()
        {
            this.isActive = false;
        }

        /// <summary>
        /// While inactive the entries are dropped, so the next activation builds them anew.
        /// </summary>
        protected override void ExternalMediaLibraryUpdateReceived(object sender, EventArgs e)
        {
            // Both branches run on the dispatcher, so isActive and musicCollection are read and
            // written there.
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.isActive)
                    {
                        MediaLibraries.LocalLibrary.BeginInvoke(this.LoadPlaylists);
                    }
                    else
                    {
                        this.musicCollection = null;
                    }
                }));
        }

        /// <summary>
        /// The same playlists only have their counts recalculated, so the selection stays.
        /// </summary>
        private void LoadPlaylists(MediaLibrary mediaLibrary)
        {
            // Only Normal and Playing playlists, ordered by name and materialized before the list
            // is handed to the dispatcher.
            var musicPlaylists = mediaLibrary.Entities.Playlist
                .Where(item => item.TypeAsNumber == (short)PlaylistType.Normal || item.TypeAsNumber == (short)PlaylistType.Playing)
                .OrderBy(item => item.Name).ToList();

            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // musicCollection is checked first; whenever it is set, playlists was set
                    // before it, so the comparison never sees a null list.
                    if (this.musicCollection != null && this.playlists.SequenceEqual(musicPlaylists, PlaylistComparer.Instance))
                    {
                        // Only updatable countable entries are recounted; other entries are left
                        // as they are.
                        foreach (var entry in this.musicCollection.OfType<CountableViewModeInfo>().Where(item => item.IsUpdatable))
                        {
                            entry.RecalculateCount(this.HideOfflineFiles);
                        }

                        return;
                    }

                    // Stored before BuildTabEntryList, which reads it.
                    this.playlists = musicPlaylists;
                    this.BuildTabEntryList();
                    this.ReportPropertyChanged("TabEntries");
                }));
        }

        private void BuildTabEntryList()
        {
            // Order of the entries: Music, an entry made with the parameterless constructor,
            // Marked, the smart playlists, then the library playlists.
            var viewModeInfos = new List<ViewModeInfo>();
            viewModeInfos.Add(new ViewModeInfo(Strings.IDS_MUSIC, ViewMode.MusicBrowsing, null, "Music"));
            viewModeInfos.Add(new ViewModeInfo());

            // The marked songs are the music marked playlist, which MarkedViewModel knows by Mixed.
            if (Settings.Default.IsMusicMarkedAvailable)
            {
                // The entry passes Mixed as its context and Music as its media kinds.
                var marked = new MarkedViewModeInfo(Strings.IDS_MARKED, "MainViewMode.MusicMarked", new[] { MediaKind.Mixed }, "Marked", new[] { MediaKind.Music });
                marked.IsDragSource = true;
                marked.IsMarked = true;
                // Each entry's count is calculated when the list is built, with the current
                // offline setting.
                marked.RecalculateCount(this.HideOfflineFiles);
                viewModeInfos.Add(marked);
            }

            // Each of the three smart playlists is added only when its setting allows it, in this
            // order.
            this.AddSmartPlaylist(viewModeInfos, Settings.Default.IsMusicRecentlyAddedAvailable, Strings.IDS_SMART_ALBUM_RECENTLY_ADDED_TITLE, MiniHubSmartAlbumType.RecentlyAdded);
            this.AddSmartPlaylist(viewModeInfos, Settings.Default.IsMusicRecentlyPlayedAvailable, Strings.IDS_SMART_ALBUM_RECENTLY_PLAYED, MiniHubSmartAlbumType.RecentlyPlayed);
            this.AddSmartPlaylist(viewModeInfos, Settings.Default.IsMusicRatedAvailable, Strings.IDS_SMART_ALBUM_RATED, MiniHubSmartAlbumType.Rated);

            foreach (var playlist in this.playlists)
            {
                // The playlist key is turned into text with the invariant culture, so the entry's
                // key does not depend on the current culture.
                var entry = new PlaylistViewModeInfo(playlist.Name, "MainViewMode.PlaylistEdit", playlist, playlist.PKPlaylist.ToString(CultureInfo.InvariantCulture), playlist.PKPlaylist);
                entry.IsDragSource = true;
                entry.IsPlaylist = true;
                entry.RecalculateCount(this.HideOfflineFiles);
                viewModeInfos.Add(entry);
            }

            // CollectionContainer refers to the provider's collection itself, so external
            // playlists appear and vanish with their provider's Items.
            var entries = new CompositeCollection { new CollectionContainer { Collection = viewModeInfos } };
            foreach (var provider in this.externalPlaylists)
            {
                entries.Add(new CollectionContainer { Collection = provider.Items });
            }

            // Each rebuild makes a new composite collection and a new default view, which
            // TabEntries then returns.
            this.musicCollection = CollectionViewSource.GetDefaultView(entries);
        }

        private void AddSmartPlaylist(IList<ViewModeInfo> viewModeInfos, bool isAvailable, string name, MiniHubSmartAlbumType smartAlbumType)
        {
            if (isAvailable)
            {
                // The smart album type's enum name serves as the entry's key.
                var entry = new SmartAlbumViewModeInfo(name, "MainViewMode.MusicSmartPlaylist", new MiniHubSmartAlbum { SmartAlbumType = smartAlbumType }, smartAlbumType.ToString());
                entry.IsDragSource = true;
                entry.IsSmartPlaylist = true;
                entry.RecalculateCount(this.HideOfflineFiles);
                viewModeInfos.Add(entry);
            }
        }
    }
}
