/*
 * Base view model for smart albums. It loads library items into an observable collection, shapes
 * them through a grouped and sorted collection view, and keeps them in step with local library
 * changes, external library updates and the hide-offline setting. Event handlers hand their UI
 * work to BeginInvoke. There they either reload everything through UpdateData and the RefreshItems
 * hook, or pass a small change set to OnFilesChanged. Two flags hold reloads and external updates
 * that arrive while the view is inactive, so OnActivated can replay them. ResetCollectionWithItems
 * installs a new item set, and the class also serves selection state and drag data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using EvdaZa;
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;
using Elnolin.Sdk;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.ViewModels;
using MiniHub.Views;
using MiniHub.Helper;
using System.Collections;

namespace MiniHub.ViewModels
{
    public abstract partial class SmartAlbumViewModelBase : MainViewModelBase, IBrowsingViewModel, ISelectedItemsProvider, ISelectionProvider, IDragDataProvider
    {
        /// <summary>
        /// Resolved from the composition container when the instance is built, before the
        /// constructor body subscribes to it.
        /// </summary>
        private readonly ICoreSettings coreSettings = CompositionHelper.Default.Container.GetExportedValue<ICoreSettings>();

        /// <summary>
        /// Set when an external update arrives while inactive or for a folder search; cleared
        /// whenever a full reload or the update hook runs.
        /// </summary>
        private bool isExternalMediaLibraryChanged;
        /// <summary>
        /// True once a reload has run while active; false tells OnActivated it must reload from
        /// scratch.
        /// </summary>
        private bool isDataUpdated;

        /// <summary>
        /// May be null; the MiniHubSmartAlbum getter never returns null.
        /// </summary>
        private MiniHubSmartAlbum miniHubSmartAlbum;

        private ObservableCollection<LibraryItemViewModel> albumItems;

        /// <summary>
        /// Change batches of strictly more than this many files in total trigger a full reload
        /// instead of incremental updates.
        /// </summary>
        protected const int MinChangedFilesToForceUpdateData = 200;

        /// <summary>
        /// Starts as the shared empty list and is never set to null, so the Count reads below need
        /// no null check.
        /// </summary>
        private IList<IUIMediaItem> selectedItems = MainViewModelBase.EmptyItemsList;

        /// <summary>
        /// Lower-case media kind names this album covers, supplied by each subclass.
        /// </summary>
        public abstract IEnumerable<string> MediaKindStrings { get; }

        /// <summary>
        /// Subscribes to three long-lived sources; Dispose(true) removes the same three handlers.
        /// </summary>
        protected SmartAlbumViewModelBase()
        {
            AlbumItems = new ObservableCollection<LibraryItemViewModel>();
            coreSettings.PropertyChanged += coreSettings_PropertyChanged;
            // Mirrors the setting now so later change notifications can be compared against it.
            this.HideOfflineFiles = coreSettings.HideOfflineFiles;

            SmmNotificationHandler.Instance.ExternalMediaLibraryUpdate +=
                SmmNotificationHandler_ExternalMediaLibraryUpdateReceived;

            MediaLibraries.LocalLibrary.FilesChanged += LocalLibrary_FilesChanged;
        }

        /// <summary>
        /// Filters and projects the added and modified files through BaseQuery on the raising
        /// thread, then queues the UI update with BeginInvoke. Changes are dropped for folder
        /// searches and while a load is in progress.
        /// </summary>
        void LocalLibrary_FilesChanged(object sender, MediaLibraryFilesChangedEventArgs e)
        {
            if (MiniHubSmartAlbum.SmartAlbumType != MiniHubSmartAlbumType.FolderSearch)
            {
                var library = (Ellemex.Framework.MediaLibrary.MediaLibrary)sender;

                var modifiedItems = BaseQuery(library, e.Modified.AsQueryable()).ToList();
                var addedItems = BaseQuery(library, e.Added.AsQueryable()).ToList();
                // Deleted entries are wrapped in new view models and used only to remove matches
                // from AlbumItems.
                var deletedItems = e.Deleted.Select(item => new LibraryItemViewModel(item)).ToList();

                BeginInvoke(() =>
                                {
                                    if (!IsLoading)
                                    {
                                        // Example: 150 added, 40 modified and 20 deleted give 210,
                                        // which is above 200, so the whole album reloads. A total
                                        // of exactly 200 still takes the incremental path.
                                        if (modifiedItems.Count() + addedItems.Count() + deletedItems.Count() > MinChangedFilesToForceUpdateData)
                                        {
                                            UpdateData();
                                        }
                                        else
                                        {
                                            // Deletions are applied here; additions and
                                            // modifications are left to the subclass hook.
                                            foreach (var d in deletedItems)
                                            {
                                                AlbumItems.Remove(d);
                                            }

                                            OnFilesChanged(addedItems, modifiedItems);
                                        }
                                    }
                                });
            }
        }

        ///<summary>
        /// Called when CoreSettings notifies that there is a change on one of proterties.
        ///</summary>
        private void coreSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The value comparison skips notifications that do not change the setting, so no
            // needless reload happens.
            if (e.PropertyName == "HideOfflineFiles" && this.HideOfflineFiles != coreSettings.HideOfflineFiles)
            {
                this.HideOfflineFiles = coreSettings.HideOfflineFiles;
                this.ReportPropertyChanged("HideOfflineFiles");

                // Runs after the property is updated, so the reload sees the new value.
                this.UpdateData();
            }
        }

        /// <summary>
        /// Runs the update hook at once when the view is active and not a folder search; otherwise
        /// it records the change so OnActivated can replay it.
        /// </summary>
        private void SmmNotificationHandler_ExternalMediaLibraryUpdateReceived(object sender, EventArgs e)
        {
            BeginInvoke(() =>
                            {
                                if (IsActive && this.MiniHubSmartAlbum.SmartAlbumType != MiniHubSmartAlbumType.FolderSearch)
                                {
                                    isExternalMediaLibraryChanged = false;
                                    OnExternalMediaLibraryUpdated();
                                }
                                else
                                {
                                    isExternalMediaLibraryChanged = true;
                                }
                            });
        }

        public MiniHubSmartAlbum MiniHubSmartAlbum
        {
            get
            {
                // Substitutes a fresh default album when none is set, so callers can read
                // SmartAlbumType without a null check. The substitute is new on every read and is
                // never stored.
                if (this.miniHubSmartAlbum == null)
                    return new MiniHubSmartAlbum();
                else
                    return this.miniHubSmartAlbum;
            }
            protected set
            {
                this.miniHubSmartAlbum = value;
            }
        }

        /// <summary>
        /// Derived from the album, so OnItemContextChanged raises its change notification by hand.
        /// </summary>
        public MiniHubSmartAlbumType SmartAlbumType
        {
            get
            {
                return this.MiniHubSmartAlbum.SmartAlbumType;
            }
        }

        /// <summary>
        /// Copy of the core setting, changed only by the settings handler, which also raises the
        /// notification.
        /// </summary>
        public bool HideOfflineFiles { get; private set; }

        public static readonly DependencyProperty CurrentCollectionViewProperty =
            DependencyProperty.Register("CurrentCollectionView", typeof(ICollectionView), typeof(PhotoVideoSmartAlbumViewModelBase));

        /// <summary>
        /// Null here; subclasses may expose a separate filtered view.
        /// </summary>
        public virtual ICollectionView CommonFilterCollectionView
        {
            get { return null; }
        }

        /// <summary>
        /// Backed by a dependency property; ResetCollectionWithItems assigns each newly built view
        /// here.
        /// </summary>
        [PropertyDependency("AlbumItems")]
        public ICollectionView CurrentCollectionView
        {
            get { return (ICollectionView)this.GetValue(CurrentCollectionViewProperty); }
            set { this.SetValue(CurrentCollectionViewProperty, value); }
        }

        public ObservableCollection<LibraryItemViewModel> AlbumItems
        {
            get { return this.albumItems; }

            // Moves the CollectionChanged subscription from the old collection to the new one and
            // pushes the new count to the album's view mode info.
            private set
            {
                if (this.albumItems != value)
                {
                    if (this.albumItems != null)
                        this.albumItems.CollectionChanged -= albumItems_CollectionChanged;

                    this.albumItems = value;

                    if (this.albumItems != null)
                        this.albumItems.CollectionChanged += albumItems_CollectionChanged;

                    if (this.MiniHubSmartAlbum != null && this.MiniHubSmartAlbum.ViewModeInfo != null)
                        this.MiniHubSmartAlbum.ViewModeInfo.SetItemsCount((this.albumItems == null) ? 0 : this.albumItems.Count);
                }
            }
        }

        public IList<IUIMediaItem> SelectedItems
        {
            get { return this.selectedItems; }
            private set
            {
                if (this.selectedItems != value)
                {
                    this.selectedItems = value;
                    ReportPropertyChanged("SelectedItems");
                }
            }
        }

        /// <summary>
        /// Reloads only when the view is active and not a folder search. Otherwise it marks the
        /// data stale, so the next OnActivated performs the reload.
        /// </summary>
        protected void UpdateData()
        {
            if (IsActive && (this.MiniHubSmartAlbum.SmartAlbumType != MiniHubSmartAlbumType.FolderSearch))
            {
                // A full reload supersedes any pending external update, so that flag is cleared
                // first.
                isExternalMediaLibraryChanged = false;
                isDataUpdated = true;
                // Cleared before RefreshItems so the subclass starts from an empty list.
                AlbumItems.Clear();
                RefreshItems();
            }
            else
            {
                isDataUpdated = false;
            }
        }

        /// <summary>
        /// Throws on null, then hands the library's full file set to the overload that filters a
        /// given file query.
        /// </summary>
        protected IQueryable<LibraryItemViewModel> BaseQuery(Ellemex.Framework.MediaLibrary.MediaLibrary mediaLibrary)
        {
            if (mediaLibrary == null)
            {
                throw new ArgumentNullException("mediaLibrary");
            }

            return BaseQuery(mediaLibrary, mediaLibrary.Entities.File);
        }

        /// <summary>
        /// By default keeps only files with a non-empty name; subclasses can narrow this further.
        /// </summary>
        protected virtual IQueryable<File> PrefixFilter(IQueryable<File> files)
        {
            return files.Where(f => f.FileName.Length > 0);
        }

        /// <summary>
        /// Reload hook, called after AlbumItems is cleared by UpdateData or OnActivated.
        /// </summary>
        protected virtual void RefreshItems()
        {
        }

        /// <summary>
        /// Hook for external library updates, called at once when active or deferred to
        /// OnActivated.
        /// </summary>
        protected virtual void OnExternalMediaLibraryUpdated()
        {
        }

        /// <summary>
        /// Replaces the whole item set and builds a grouped, sorted view over it.
        /// </summary>
        protected void ResetCollectionWithItems(IEnumerable<LibraryItemViewModel> newItems)
        {
            if (newItems == null)
                throw new ArgumentNullException("newItems");

            // A new collection gets its own default view below, so the group descriptions added
            // here do not pile up on an earlier view.
            this.AlbumItems = new ObservableCollection<LibraryItemViewModel>(newItems);

            // The default view of an ObservableCollection is a ListCollectionView, which is what
            // allows CustomSort to be set.
            var view = (ListCollectionView)CollectionViewSource.GetDefaultView(AlbumItems);
            ViewSetting viewSetting = null;
            CustomSort customSort = null;


            if (this.MiniHubSmartAlbum.SmartAlbum == null) // e.g. RecentlyAdded, RecentlyPlayed, Rated, ...
            {
                // Built-in types take their sort setup from a named detail view setting and sort
                // with a custom comparer. Other types get the music comparer with a null view
                // setting.
                switch (this.MiniHubSmartAlbum.SmartAlbumType)
                {
                    case MiniHubSmartAlbumType.RecentlyAdded:
                        viewSetting = MiniHubViewSettingsHelper.Instance.DetailViewSettings["Main.MusicSmartRecentlyAddedView"];
                        customSort = new RecentlyAddedCustomSort();
                        view.GroupDescriptions.Add(new ItemImportTimeGroupDescription("dd.MM.yyyy"));
                        break;
                    case MiniHubSmartAlbumType.RecentlyPlayed:
                        viewSetting = MiniHubViewSettingsHelper.Instance.DetailViewSettings["Main.MusicSmartRecentlyPlayedView"];
                        customSort = new RecentlyPlayedCustomSort();
                        view.GroupDescriptions.Add(new LastPlayedTimeGroupDescription("dd.MM.yyyy"));
                        break;
                    case MiniHubSmartAlbumType.Rated:
                        viewSetting = MiniHubViewSettingsHelper.Instance.DetailViewSettings["Main.MusicSmartRatedView"];
                        customSort = new RatedCustomSort();
                        view.GroupDescriptions.Add(new MediaKindGroupDescription());
                        break;
                    default:
                        customSort = new MusicCustomSort();
                        view.GroupDescriptions.Add(new MediaKindGroupDescription());
                        break;
                }

                if (customSort != null)
                {
                    SortDescriptionsHelper.InitializeSortDescriptionsBySetting(customSort.SortDescriptions, viewSetting);
                }

                view.CustomSort = customSort;
            }
            else
            {
                // User-defined albums use plain sort descriptions, and only the Rated type picks
                // them from the stored sort mode.
                switch (this.MiniHubSmartAlbum.SmartAlbumType)
                {
                    case MiniHubSmartAlbumType.RecentlyAdded:
                        view.GroupDescriptions.Add(new ItemImportTimeGroupDescription("dd.MM.yyyy"));
                        break;
                    case MiniHubSmartAlbumType.RecentlyModified:
                        view.GroupDescriptions.Add(new FileModificationTimeGroupDescription("dd.MM.yyyy"));
                        break;
                    case MiniHubSmartAlbumType.Rated:
                        // The stored sort mode is cast to the playlist enum; modes other than the
                        // three checked below add no sort description.
                        SmartPlaylistSortMode sortMode = (SmartPlaylistSortMode)this.MiniHubSmartAlbum.SmartAlbum.SortMode;

                        if (sortMode == SmartPlaylistSortMode.ItemCreationTime)
                        {
                            view.SortDescriptions.Add(new SortDescription("ItemCreationTime", ListSortDirection.Ascending));
                        }
                        else if (sortMode == SmartPlaylistSortMode.MediaKind)
                        {
                            view.SortDescriptions.Add(new SortDescription("MediaKind", ListSortDirection.Ascending));
                            view.SortDescriptions.Add(new SortDescription("FileName", ListSortDirection.Ascending));
                        }
                        else if (sortMode == SmartPlaylistSortMode.Path)
                        {
                            view.SortDescriptions.Add(new SortDescription("FileName", ListSortDirection.Ascending));
                        }

                        view.GroupDescriptions.Add(new MediaKindGroupDescription());
                        break;
                    default:
                        view.GroupDescriptions.Add(new MediaKindGroupDescription());
                        break;
                }
            }

            // The view is published only after grouping and sorting are set, then the AlbumItems
            // change is reported.
            this.CurrentCollectionView = view;

            this.ReportPropertyChanged("AlbumItems");
        }

        protected virtual void OnFilesChanged(IEnumerable<LibraryItemViewModel> addedItems, IEnumerable<LibraryItemViewModel> modifiedItems)
        {
        }

        /// <summary>
        /// Negative spans, added to today's date to step backwards.
        /// </summary>
        private static readonly TimeSpan last4Weeks = TimeSpan.FromDays(-28);
        private static readonly TimeSpan last2Weeks = TimeSpan.FromDays(-14);
        private static readonly TimeSpan last1Weeks = TimeSpan.FromDays(-7);
        private static readonly TimeSpan yesterday = TimeSpan.FromDays(-1);

        /// <summary>
        /// Returns the local midnight that starts a recent-items window. For LastWeek it is today
        /// minus 7 days, and for Yesterday today minus 1 day. Any other mode yields today's
        /// midnight.
        /// </summary>
        public static DateTime GetRecentlyTime(RecentlySmartAlbumGroupingMode mode)
        {
            var dateTime = DateTime.Today;
            switch (mode)
            {
                case RecentlySmartAlbumGroupingMode.Last4Weeks:
                    dateTime = DateTime.Today.Add(last4Weeks);
                    break;
                case RecentlySmartAlbumGroupingMode.Last2Weeks:
                    dateTime = DateTime.Today.Add(last2Weeks);
                    break;
                case RecentlySmartAlbumGroupingMode.LastWeek:
                    dateTime = DateTime.Today.Add(last1Weeks);
                    break;
                case RecentlySmartAlbumGroupingMode.Yesterday:
                    dateTime = DateTime.Today.Add(yesterday);
                    break;
            }

            return dateTime;
        }


        /// <summary>
        /// Keeps the album's item count current on Add and Remove; other actions, such as the Reset
        /// from Clear, leave it unchanged.
        /// </summary>
        private void albumItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add ||
                e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                if (this.MiniHubSmartAlbum != null && this.MiniHubSmartAlbum.ViewModeInfo != null && this.AlbumItems != null)
                    this.MiniHubSmartAlbum.ViewModeInfo.SetItemsCount(this.AlbumItems.Count);
            }
        }

        /// <summary>
        /// Contexts that are not albums become null here, after which the getter returns a default
        /// album. SmartAlbumType is then announced again and the data reloaded.
        /// </summary>
        protected override void OnItemContextChanged(object oldValue, object newValue)
        {
            base.OnItemContextChanged(oldValue, newValue);

            this.MiniHubSmartAlbum = newValue as MiniHubSmartAlbum;

            this.ReportPropertyChanged("SmartAlbumType");
            UpdateData();
        }

        /// <summary>
        /// On activation a never-loaded or stale album reloads fully, while a loaded one only
        /// replays a pending external update. Folder searches do neither.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();

            if (this.MiniHubSmartAlbum.SmartAlbumType != MiniHubSmartAlbumType.FolderSearch)
            {
                if (!isDataUpdated)
                {
                    isExternalMediaLibraryChanged = false;
                    isDataUpdated = true;
                    AlbumItems.Clear();
                    RefreshItems();
                }
                else if (isExternalMediaLibraryChanged)
                {
                    isExternalMediaLibraryChanged = false;
                    OnExternalMediaLibraryUpdated();
                }
            }
        }

        /// <summary>
        /// Returns the local library, the same source whose FilesChanged event is watched.
        /// </summary>
        protected override LibraryAdapter LibraryAdapter
        {
            get { return MediaLibraries.LocalLibrary; }
        }

        public override string Title
        {
            get { return "";  }
        }

        public override bool IsBrowsingView
        {
            get { return true; }
        }

        /// <summary>
        /// The event sources outlive this view model, so handlers must be removed to release it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // unregister
                coreSettings.PropertyChanged -= coreSettings_PropertyChanged;
                SmmNotificationHandler.Instance.ExternalMediaLibraryUpdate -= SmmNotificationHandler_ExternalMediaLibraryUpdateReceived;
                MediaLibraries.LocalLibrary.FilesChanged -= LocalLibrary_FilesChanged;
            }
        }

        #region ISelectionProvider explicit members

        [PropertyDependency("SelectedItems")]
        IEnumerable ISelectionProvider.SelectedItems
        {
            get { return selectedItems; }
        }

        [PropertyDependency("SelectedItems")]
        bool ISelectionProvider.IsSingleSelection
        {
            get { return selectedItems.Count == 1; }
        }

        [PropertyDependency("SelectedItems")]
        bool ISelectionProvider.IsEmptySelection
        {
            get { return selectedItems.Count == 0; }
        }

        SelectionSource ISelectionProvider.SelectionSource
        {
            get { return SelectionSource.Items; }
        }

        [PropertyDependency("AlbumItems")]
        IEnumerable ISelectionProvider.Items
        {
            get { return AlbumItems; }
        }

        GroupDescription ISelectionProvider.Description
        {
            get { return null; }
        }

        SortDescription? ISelectionProvider.SortDescription
        {
            // Reports the first sort description of the current view, or null when there is no
            // view or it has none.
            get { return (CurrentCollectionView != null && CurrentCollectionView.SortDescriptions.Any()) ? (SortDescription?)CurrentCollectionView.SortDescriptions.First() : null; }
        }

        /// <summary>
        /// Starts with an empty delegate so it can be raised without a null check.
        /// </summary>
        private event EventHandler selectionChanged = delegate { };

        event EventHandler ISelectionProvider.SelectionChanged
        {
            add { selectionChanged += value; }
            remove { selectionChanged -= value; }
        }

        #endregion

        #region ISelectedItemsProvider
        /// <summary>
        /// Null becomes the empty list, so selectedItems never holds null. The selection event
        /// fires on every call, even when the list is unchanged.
        /// </summary>
        public void SetSelectedItems(IList<IUIMediaItem> value)
        {
            this.SelectedItems = value ?? EmptyItemsList;
            selectionChanged(this, EventArgs.Empty);
        }

        bool ISelectedItemsProvider.CanSingleSelect
        {
            get { return true; }
        }
        #endregion

        #region IDragDataProvider

        /// <summary>
        /// Builds drag data in two formats: a file drop list of local paths for every media item,
        /// and a FileKeyList of keys for items that are library view models. Each format is set
        /// only when it has entries, so empty or null input yields an empty DataObject.
        /// </summary>
        public DataObject Create(IList items)
        {
            var data = new DataObject();
            var sc = new System.Collections.Specialized.StringCollection();
            var result = new FileKeyList();

            if (!items.IsNullOrEmpty())
            {
                var mediaItems = items.OfType<IMediaItem>();

                // When the dragged items hold no media item but do hold a ViewModeInfo, every
                // media item in the current view is dragged.
                if (!mediaItems.Any())
                {
                    var viewInfo = items.OfType<ViewModeInfo>().FirstOrDefault();
                    if (viewInfo != null && this.CurrentCollectionView != null)
                    {
                        mediaItems = this.CurrentCollectionView.OfType<IMediaItem>();
                    }
                }

                foreach (IMediaItem item in mediaItems)
                {
                    string filePath = item.Uri.LocalPath;
                    sc.Add(filePath);

                    LibraryItemViewModel pvmItem = item as LibraryItemViewModel;
                    if (pvmItem != null)
                    {
                        result.Add(pvmItem.FileKey);
                    }
                }
            }

            if (!result.Empty)
            {
                data.SetData(result);
            }

            if (sc.Count > 0)
            {
                data.SetFileDropList(sc);
            }

            return data;
        }

        #endregion
    }
}
