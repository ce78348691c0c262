namespace MiniHub.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Objects;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    using MiniHub.Helper;
    using MiniHub.Resources;
    using MiniHub.Views;

    using Ellemex.Framework.MediaLibrary;
    using Ellemex.Framework.SmmContracts.MediaLibrary;

    using Elnolin.Sdk.ViewModels;

    [SuppressMessage(
       "Microsoft.Performance", 
       "CA1812:AvoidUninstantiatedInternalClasses", 
       Justification = "Instantiated with MEF")]
    [System.ComponentModel.Composition.Export()]
    internal class ImageVideoTabViewModel : TabViewModelBase, ITabViewModel
    {

        #region Fields

        /// <summary>
        /// This member indicates the collection with the album entries of the images and videos
        /// </summary>
        private ICollectionView imageVideoCollection;

        /// <summary>
        /// This member indicates the collective list of albums which displayed in the tab view
        /// </summary>
        private IEnumerable<Playlist> albumList;

        /// <summary>
        /// This member indicates the collective list of faceGroup list with conditions displayed in the corresponding tab view
        /// </summary>
        private IEnumerable<FaceGroup> faceGroupList;
        
        private IEnumerable<SmartAlbum> smartAlbumList;

        /// <summary>
        /// This member specifies if this tab view model is active
        /// </summary>
        private bool isActive;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor 
        /// </summary>
        public ImageVideoTabViewModel()
        {
            // This handler is subscribed to the settings singleton and is never removed, so the
            // singleton keeps this view model alive.
            MiniHubSettings.Instance.CollectSettings += this.RememberSelectedItem;
        }

        /// <summary>
        /// Save the last selected item in the Tab view before closing the application.
        /// </summary>
        /// <param name="sender">The senders object</param>
        /// <param name="e">The EventArgs during event.</param>
        private void RememberSelectedItem(object sender, EventArgs e)
        {
            // The collection is null before the first load and after an update that arrives while
            // the tab is inactive. In that case the previously saved key is kept.
            if (this.imageVideoCollection != null)
            {
                var item = this.imageVideoCollection.CurrentItem as ViewModeInfo;

                if (item != null)
                {
                    MiniHubSettings.Instance.SelectedImageMenuItem = item.Key;
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the current library adapter.
        /// </summary>
        private static LibraryAdapter LibraryAdapter
        {
            get
            {
                return Ellemex.Framework.MediaLibrary.MediaLibraries.LocalLibrary;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the face plugin is licensed
        /// </summary>
        private static bool IsFacePluginLicensed
        {
            get
            {
                bool isFacePluginLicensed = false;
                // The face entries are shown when this limitation query returns true or when the
                // trial check returns true.
                var flag = Elnolin.Sdk.Helper.LicenseHelper.GetLimitation(Ellemex.License.LicenseLimitationId.LimitationFacesPluginV1, (Ellemex.License.GetLimitation_Flag)3);

                isFacePluginLicensed = flag ||
                                       Elnolin.Sdk.Helper.LicenseHelper.IsTrialPluginExpired(
                                           Ellemex.License.LicenseLimitationId.LimitationFacesPluginV1);

                return isFacePluginLicensed;
            }
        }

        private IEnumerable<MediaKind> MediaKinds
        {
            get
            {
                yield return MediaKind.Picture;
                yield return MediaKind.Video;
            }
        }

        private IEnumerable<int> SupportedSmartAlbumTypes
        {
            get
            {
                yield return 1;
                yield return 2;
                yield return 3;
                yield return 8;
            }
        }

        /// <summary>
        /// Gets the collection of TabEntries
        /// </summary>
        public override ICollectionView TabEntries
        {
            get { return this.imageVideoCollection; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// This method to be called on activation of this tab view
        /// </summary>
        public void OnActivated()
        {
            this.OnMediaLibraryLoaded();
            // isActive is set after posting the load, but before the posted action runs, so
            // updates that arrive in between go through the update path.
            this.isActive = true;
        }

        /// <summary>
        /// This method to be called on media library load
        /// </summary>
        private void OnMediaLibraryLoaded()
        {
            // This is posted to the dispatcher so that the null check and the later rebuild of the
            // collection run on the same thread. An already built collection is kept, so
            // reactivating the tab does not reload it.
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // ExternalMediaLibraryUpdateReceived clears the collection while the tab is
                    // inactive, so the next activation reloads it completely.
                    if (this.imageVideoCollection == null)
                    {
                        // The loading handler runs through the library adapter. The results come
                        // back to the dispatcher inside MediaLibraryLoadedHandler.
                        LibraryAdapter.BeginInvoke(this.MediaLibraryLoadedHandler);
                    }
                }));
        }

        /// <summary>
        /// This method to prepare the tab entry list with all the appropriate details.
        /// </summary>
        private void BuildTabEntryList()
        {
            List<ViewModeInfo> viewModeInfos = new List<MiniHub.Views.ViewModeInfo>();

            // Add the Image and Video Time browser info model and add it to the list.
            viewModeInfos.Add(new ViewModeInfo(Resources.Strings.IDS_MENUPANE_TIME, "ImageVideoLibraryViewMode.ImageVideoBrowsing", null, "Time"));

            // The same licence check is repeated in the face group loop below, so the face
            // browsing entry and the person groups appear or disappear together.
            if (IsFacePluginLicensed)
            {
                viewModeInfos.Add(new ViewModeInfo(Resources.Strings.IDS_MENUPANE_FACES, "MainViewMode.FaceBrowsing", null, "Faces"));
            }

            viewModeInfos.Add(new ViewModeInfo(MiniHub.Resources.Strings.IDS_MENUPANE_TAGS_ALTERNATIVE, "ImageVideoLibraryViewMode.ImageVideoTags", null, "Tags"));
            // This entry is built with the default constructor. It separates the fixed browse
            // modes from the album entries that follow.
            viewModeInfos.Add(new ViewModeInfo());

            var coreSettingsViewModel = Elnolin.Sdk.CompositionHelper.Default.Container.GetExportedValue<ICoreSettings>();

            if (coreSettingsViewModel.IsPhotoVideoMarkedAvailable)
            {
                var markedViewModeInfo = new MarkedViewModeInfo(MiniHub.Resources.Strings.IDS_MARKED, "MainViewMode.ImageVideoMarked", MediaKinds, "Marked", MediaKinds);
                markedViewModeInfo.IsDragSource = true;
                markedViewModeInfo.IsMarked = true;
                // Counts are calculated when the entry is created, and HideOfflineFiles decides
                // whether offline files are counted.
                markedViewModeInfo.RecalculateCount(this.HideOfflineFiles);
                viewModeInfos.Add(markedViewModeInfo);
            }

            // Types 1 and 2 are the recently added and recently modified albums, and the title
            // choice below depends on this. Any type other than 1 gets the modified title.
            IEnumerable<SmartAlbum> predefinedSmartAlbumList = this.smartAlbumList
                .Where(a => (a.AlbumType == 1) ||
                          (a.AlbumType == 2));

            IEnumerable<SmartAlbum> smartAlbumList = this.smartAlbumList
                .Where(a => a.AlbumType >= 3 &&
                            a.AlbumType <= 7);

            // Names are ordered by the database here, while the ordinary albums are ordered by the
            // current culture through insertion.
            var userDefinedSmartAlbumItemList = this.smartAlbumList
                .Where(a => a.AlbumType == 8 ||
                            a.AlbumType == 9)
                .OrderBy(item => item.Name);

            // The rated albums come first, then the predefined ones, then the user-defined ones,
            // then the ordinary albums and finally the person groups. This order decides the order
            // of the tab.
            foreach (var item in smartAlbumList)
            {
                var key = Strings.IDS_SMART_ALBUM_RATED;
                var uiJumpTarget = "MainViewMode.PhotoVideoRatedSmartAlbum";
                var smartAlbum = new MiniHubSmartAlbum { SmartAlbum = item, SmartAlbumKey = item.PKSmartAlbum, SmartAlbumType = MiniHubSmartAlbum.GetSmartAlbumType(item.SmartAlbumType) };
                var viewModeInfo = new SmartAlbumViewModeInfo(key, uiJumpTarget, smartAlbum, item.PKSmartAlbum.ToString(CultureInfo.InvariantCulture));
                viewModeInfo.IsDragSource = true;
                viewModeInfo.IsRated = true;
                viewModeInfo.RecalculateCount(this.HideOfflineFiles);
                viewModeInfos.Add(viewModeInfo);
            }

            foreach (var item in predefinedSmartAlbumList)
            {
                var key = item.AlbumType == 1 ? Strings.IDS_SMART_ALBUM_RECENTLY_ADDED_TITLE : Strings.IDS_SMART_ALBUM_RECENTLY_MODIFIED_TITLE;
                var uiJumpTarget = "MainViewMode.PhotoVideoRecentlySmartAlbum";
                var smartAlbum = new MiniHubSmartAlbum { SmartAlbum = item, SmartAlbumKey = item.PKSmartAlbum, SmartAlbumType = MiniHubSmartAlbum.GetSmartAlbumType(item.SmartAlbumType) };
                var viewModeInfo = new SmartAlbumViewModeInfo(key, uiJumpTarget, smartAlbum, item.PKSmartAlbum.ToString(CultureInfo.InvariantCulture));
                viewModeInfo.IsDragSource = true;
                viewModeInfo.IsSmartAlbum = true;
                viewModeInfo.RecalculateCount(this.HideOfflineFiles);
                viewModeInfos.Add(viewModeInfo);
            }

            foreach (var item in userDefinedSmartAlbumItemList)
            {
                var key = item.Name;
                var uiJumpTarget = "MainViewMode.PhotoVideoNormalSmartAlbum";
                var smartAlbum =  new MiniHubSmartAlbum { SmartAlbum = item, SmartAlbumKey = item.PKSmartAlbum, SmartAlbumType = MiniHubSmartAlbum.GetSmartAlbumType(item.SmartAlbumType) };
                var viewModeInfo = new SmartAlbumViewModeInfo(key, uiJumpTarget, smartAlbum, item.PKSmartAlbum.ToString(CultureInfo.InvariantCulture));
                viewModeInfo.IsDragSource = true;
                viewModeInfo.IsSmartAlbum = true;
                viewModeInfo.RecalculateCount(this.HideOfflineFiles);
                viewModeInfos.Add(viewModeInfo);
            }

            foreach (var albumItem in this.albumList)
            {
                var album = new PlaylistViewModeInfo(albumItem.Name, "MainViewMode.PhotoVideoAlbum", albumItem, albumItem.PKPlaylist.ToString(CultureInfo.InvariantCulture), albumItem.PKPlaylist);
                album.IsDragSource = true;
                album.IsAlbum = true;
                album.RecalculateCount(this.HideOfflineFiles);
                viewModeInfos.Add(album);
            }

            if (IsFacePluginLicensed)
            {
                foreach (var face in this.faceGroupList)
                {
                    var viewMode = new PersonGroupViewModeInfo(face.GroupName, "MainViewMode.FacesGroup", face.PKGroup, face.PKGroup.ToString(CultureInfo.InvariantCulture), face.PKGroup);
                    viewMode.IsDragSource = true;
                    viewMode.IsFacesGroup = true;
                    viewMode.RecalculateCount(this.HideOfflineFiles);
                    viewModeInfos.Add(viewMode);
                }
            }

            // add the view mode info list to the data grid collection and set the binding property once again.
            this.imageVideoCollection = new CollectionView(viewModeInfos);
        }

        /// <summary>
        /// This method to be called on deactivation of this tab view
        /// </summary>
        public void OnDeactivated()
        {
            this.isActive = false;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// This method to handle update received event while the media library is active.
        /// </summary>
        /// <param name="sender">The object which invokes this method</param>
        /// <param name="e">The event arguments associated with this method.</param>
        protected override void ExternalMediaLibraryUpdateReceived(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // While inactive, the database is not touched. The cached collection is thrown
                    // away instead, so that OnActivated builds it fresh.
                    if (this.isActive)
                    {
                        LibraryAdapter.BeginInvoke(this.ExternalMediaLibraryUpdateReceivedHandler);
                    }
                    else
                    {
                        this.imageVideoCollection = null;
                    }
                }));
        }

        /// <summary>
        /// This method to be called on Media Library Load
        /// </summary>
        /// <param name="mediaLibrary">The Media Library instance to load</param>
        private void MediaLibraryLoadedHandler(MediaLibrary mediaLibrary)
        {
            List<Playlist> list = new List<Playlist>();

            // Discard outdated items
            var sortedTempAlbumList = mediaLibrary.Entities.Playlist.Where(item => item.TypeAsNumber == 2).OrderBy(item => item.Name).ToList();
            foreach (var album in sortedTempAlbumList)
            {
                // Inserts after every name that compares less than or equal under the current
                // culture, so the list ends up in culture order and items with equal names keep
                // their query order. For example, with "a", "b" and "c" already placed, a new "b"
                // counts two names and goes to index 2, after the first "b".
                var alphabeticallySortedIndex = list.Count(albumItem => string.Compare(albumItem.Name, album.Name, StringComparison.CurrentCulture) <= 0);
                list.Insert(alphabeticallySortedIndex, album);
            }

            this.albumList = list;

            // Playlists are detached so the context no longer tracks them. Without this, later
            // queries would hand back these same tracked instances and could hide changes made by
            // other processes.
            this.albumList.ToList().ForEach(a =>
            {
                mediaLibrary.Entities.Playlist.Detach(a);
            });

            // Only the types in SupportedSmartAlbumTypes (1, 2, 3 and 8) are loaded. So of the
            // ranges used later, only 3 reaches the rated loop and only 8 reaches the user-defined
            // loop.
            this.smartAlbumList = mediaLibrary.Entities.SmartAlbum.Where(album => SupportedSmartAlbumTypes.Contains(album.AlbumType)).OrderBy(album => album.AlbumType).ToList();

            this.smartAlbumList.ToList().ForEach(a =>
            {
                mediaLibrary.Entities.SmartAlbum.Detach(a);
            });

            /// Discard outdated FaceGroup items.
            List<FaceGroup> faceGroupList = mediaLibrary.Entities.FaceGroup.OrderBy(item => item.GroupName).ToList();
            this.faceGroupList = faceGroupList;

            this.faceGroupList.ToList().ForEach(f =>
            {
                mediaLibrary.Entities.FaceGroup.Detach(f);
            });

            // The lists are filled on the library call, but the entries are built on the
            // dispatcher because the view binds to the collection.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.BuildTabEntryList();
                // Restores the selection saved by RememberSelectedItem. If no key matches, the
                // collection keeps its default current item.
                foreach (ViewModeInfo entry in this.imageVideoCollection)
                {
                    if (entry.Key == MiniHubSettings.Instance.SelectedImageMenuItem)
                    {
                        this.imageVideoCollection.MoveCurrentTo(entry);
                        break;
                    }
                }

                // BuildTabEntryList swaps in a new collection view, so the binding has to be told
                // to read TabEntries again.
                this.ReportPropertyChanged("TabEntries");
            }));
        }

        /// <summary>
        /// This method to be called on external Media Library update received handle
        /// </summary>
        /// <param name="mediaLibrary">The Media Library instance to load</param>
        private void ExternalMediaLibraryUpdateReceivedHandler(MediaLibrary mediaLibrary)
        {
            bool hasChanged = false;
            // A null albumList means MediaLibraryLoadedHandler has not run yet, so there is
            // nothing to compare against and the first build is left to it.
            if (this.albumList == null)
            {
                return;
            }

            // albums are refreshed only if Mini Hub is active to prevent parallel accesses to the DB
            mediaLibrary.Entities.Refresh(RefreshMode.StoreWins, mediaLibrary.Entities.Playlist);
            IEnumerable<Playlist> temporaryList = mediaLibrary.Entities.Playlist.Where(item => item.TypeAsNumber == 2).OrderBy(item => item.Name).ToList();

            var albumListSorted = new List<Playlist>();
            foreach (var album in temporaryList)
            {
                var alphabeticallySortedIndex = albumListSorted.Count(albumItem => string.Compare(albumItem.Name, album.Name, StringComparison.CurrentCulture) <= 0);
                albumListSorted.Insert(alphabeticallySortedIndex, album);
            }

            // The albums are compared through PlaylistComparer. If it reports the same sequence,
            // the old list stays and the new instances are left attached.
            if (!this.albumList.SequenceEqual(albumListSorted, PlaylistComparer.Instance))
            {
                this.albumList = albumListSorted;

                this.albumList.ToList().ForEach(a =>
                {
                    mediaLibrary.Entities.Playlist.Detach(a);
                });

                hasChanged = true;
            }

            IEnumerable<SmartAlbum> temporaryList2 = mediaLibrary.Entities.SmartAlbum.Where(album => SupportedSmartAlbumTypes.Contains(album.AlbumType)).OrderBy(album => album.AlbumType).ToList();

            // SmartAlbumComparer only looks at Name, so a smart album whose name is unchanged
            // counts as equal here even if its other fields differ.
            if (!this.smartAlbumList.SequenceEqual(temporaryList2, SmartAlbumComparer.Instance))
            {
                this.smartAlbumList = temporaryList2;

                this.smartAlbumList.ToList().ForEach(a =>
                {
                    mediaLibrary.Entities.SmartAlbum.Detach(a);
                });

                hasChanged = true;
            }

            /// Discard outdated FaceGroup items.
            IEnumerable<FaceGroup> faceGroupList = mediaLibrary.Entities.FaceGroup.OrderBy(item => item.GroupName).ToList();
            
            // FaceGroupComparer only looks at GroupName, so groups with the same names in the same
            // order leave the list untouched.
            if (!this.faceGroupList.SequenceEqual(faceGroupList, FaceGroupComparer.Instance))
            {
                this.faceGroupList = faceGroupList;

                this.faceGroupList.ToList().ForEach(f =>
                {
                    mediaLibrary.Entities.FaceGroup.Detach(f);
                });

                hasChanged = true;
            }

            // Any change in membership rebuilds all entries, which also drops the current
            // selection. Otherwise only the counts are refreshed in place, so the selection is
            // kept.
            if (hasChanged)
            {
                this.Dispatcher.BeginInvoke(new Action(() => 
                    {
                        this.BuildTabEntryList();

                        this.ReportPropertyChanged("TabEntries");
                    }));
            }
            else
            {
                //update counts   
                if (this.TabEntries != null)
                {
                    foreach (ViewModeInfo viewModeInfo in this.TabEntries)
                    {
                        var ci = viewModeInfo as CountableViewModeInfo;
                        // Only entries that say they can be updated recalculate. The separator
                        // entry and the entries that cannot be counted are skipped through the
                        // cast.
                        if (ci != null && ci.IsUpdatable)
                        {
                            ci.RecalculateCount(this.HideOfflineFiles);
                        }
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Defines the comparer abstraction which compares two Face Group objects based on 
    /// its GroupName attribute
    /// </summary>
    internal class FaceGroupComparer : IEqualityComparer<FaceGroup>
    {
        /// <summary>
        /// Determines whether the specified object instances are equal.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>true if the specified objects are equal; otherwise, false.</returns>
        public bool Equals(FaceGroup x, FaceGroup y)
        {
            if (x == null)
            {
                return y == null;
            }

            if (y == null)
            {
                return x == null;
            }

            return x.GroupName == y.GroupName;
        }

        /// <summary>
        /// Returns the hash code for the specified object.
        /// </summary>
        /// <param name="obj">The instance for which to retrieve the hash code.</param>
        /// <returns>The hash code for the specified instance.</returns>
        public int GetHashCode(FaceGroup obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            // Instance hash codes do not agree with the name-based Equals. This only matters if
            // the comparer is used in hashing collections; SequenceEqual does not call it.
            return obj.GetHashCode();
        }

        /// <summary>
        /// Gets the instance of comparer
        /// </summary>
        public static IEqualityComparer<FaceGroup> Instance
        {
            get { return instance; }
        }

        private static IEqualityComparer<FaceGroup> instance = new FaceGroupComparer();
    }

    /// <summary>
    /// Defines the comparer abstraction which compares two Smart Album objects based on 
    /// its Name attribute
    /// </summary>
    internal class SmartAlbumComparer : IEqualityComparer<SmartAlbum>
    {
        /// <summary>
        /// Determines whether the specified object instances are equal.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>true if the specified objects are equal; otherwise, false.</returns>
        public bool Equals(SmartAlbum x, SmartAlbum y)
        {
            if (x == null)
            {
                return y == null;
            }

            if (y == null)
            {
                return x == null;
            }

            return x.Name == y.Name;
        }

        /// <summary>
        /// Returns the hash code for the specified object.
        /// </summary>
        /// <param name="obj">The instance for which to retrieve the hash code.</param>
        /// <returns>The hash code for the specified instance.</returns>
        public int GetHashCode(SmartAlbum obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return obj.GetHashCode();
        }

        /// <summary>
        /// Gets the instance of comparer
        /// </summary>
        public static IEqualityComparer<SmartAlbum> Instance
        {
            get { return instance; }
        }

        private static IEqualityComparer<SmartAlbum> instance = new SmartAlbumComparer();
    }
}
