#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Objects;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using Ellemex.Framework.MediaLibrary;
using EvdaZa.Extensions;
using MiniHub.Helper;
using MiniHub.Views;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Ellemex.MediaLibrary;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.Resources;
using Elnolin.Sdk.ViewModels;

#endregion

namespace MiniHub.ViewModels
{
    /// <summary>
    /// Provides methods and type for <see cref="MarkedViewModel"/>
    /// </summary>
    [ExportViewModel("MainViewMode.ImageVideoMarked")]
    [ExportViewModel("MainViewMode.MusicMarked")]
    public partial class MarkedViewModel : MainViewModelBase, IBrowsingViewModel, ISelectedItemsProvider, ISelectionProvider, EvdaZa.IDragDataProvider
    {
        /// <summary>
        /// Replaced as a whole on the dispatcher after each query; null until the first query
        /// completes.
        /// </summary>
        public IEnumerable<IMediaItem> Items { get; private set; }

        public ICollectionView CurrentCollectionView { get; private set; }

        // Create new variable to keep setting for coreSettings
        /// <summary>
        /// The OnQueryTypeUpdateSettings
        /// </summary>
        private Elnolin.Sdk.Helper.CoreSettingsWrapper coreSettings;

        /// <summary>
        /// Initializes an new instance of the <see cref="MarkedViewModel"/> class.
        /// </summary>
        protected MarkedViewModel()
        {
            // The settings wrapper calls UpdateQuery, so a relevant core settings change requeries
            // the list.
            coreSettings = new CoreSettingsWrapper(UpdateQuery);
        }

        /// <summary>
        /// On Item Context Changed.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        protected override void OnItemContextChanged(object oldValue, object newValue)
        {
            // Throws if the context is not an IEnumerable of MediaKind. MediaKinds belongs to this
            // instance only.
            MediaKinds = (IEnumerable<MediaKind>)newValue;
            UpdateQuery();
        }

        /// <summary>
        /// Gets a value containing a description of the search mode.
        /// </summary>
        public override string SearchEmptyText
        {
            get
            {
                return Strings.IDS_MEDIAITEM_SEARCHEMPTY;
            }
        }

        /// <summary>
        /// Gets the content type.
        /// </summary>
        protected override string ContentType
        {
            get
            {
                return ViewMode == "MainViewMode.ImageVideoMarked" ? "ContentType.ImageVideo" : "ContentType.Music";
            }
        }

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        private event EventHandler selectionChanged = (sender, e) =>
        {
        };

        /// <summary>
        /// Gets or sets the actual MediaKinds of this specific context.
        /// </summary>
        private IEnumerable<MediaKind> MediaKinds
        {
            // Per instance, so each exported view mode reads its own kinds.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the CurrentPlaylist of which the items should be retrieved.
        /// </summary>
        private Playlist CurrentPlaylist
        {
            // Overwritten by each query, so it reflects the last query run by this instance.
            get;
            set;
        }

        /// <summary>
        /// The SelectedItems
        /// </summary>
        private IList<IUIMediaItem> selectedItems = EmptyItemsList;

        /// <summary>
        /// Gets the visual media items which are selected.
        /// </summary>
        public IList<IUIMediaItem> SelectedItems
        {
            get
            {
                return selectedItems;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a single selection is present.
        /// </summary>
        [ViewModelBase.PropertyDependencyAttribute("SelectedItems")]
        public bool IsSingleSelection
        {
            get
            {
                return selectedItems.Count == 1;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the selection is empty.
        /// </summary>
        [ViewModelBase.PropertyDependencyAttribute("SelectedItems")]
        public bool IsEmptySelection
        {
            get
            {
                return selectedItems.Count == 0;
            }
        }

        /// <summary>
        /// Gets the single selection item.
        /// </summary>
        [ViewModelBase.PropertyDependencyAttribute("SelectedItems")]
        public IUIMediaItem SelectedItem
        {
            get
            {
                return selectedItems.FirstOrDefault();
            }
        }

        /// <summary>
        /// Sets the selected player items.
        /// </summary>
        /// <param name="value">The selection.</param>
        public void SetSelectedItems(IList<IUIMediaItem> value)
        {
            // A null selection becomes the empty list, so the selection properties never see null.
            selectedItems = value ?? EmptyItemsList;
            ReportPropertyChanged("SelectedItems");
            selectionChanged(this, EventArgs.Empty);
        }

        #region ISelectedItemsProvider Members

        /// <summary>
        /// Gets a value indicating wether a single selection is possible, default is <see cref="F:System.Boolean.False" />.
        /// </summary>
        bool ISelectedItemsProvider.CanSingleSelect
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region ISelectionProvider Members

        /// <summary>
        /// Gets the list of selected items.
        /// </summary>
        IEnumerable ISelectionProvider.SelectedItems
        {
            get
            {
                return SelectedItems;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a single item is selected.
        /// </summary>
        bool ISelectionProvider.IsSingleSelection
        {
            get
            {
                return IsSingleSelection;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the selection is empty.
        /// </summary>
        bool ISelectionProvider.IsEmptySelection
        {
            get
            {
                return IsEmptySelection;
            }
        }

        /// <summary>
        /// Gets the <see cref="T:Elnolin.Sdk.ViewModel.SelectionSource" /> of this selection provider.
        /// </summary>
        SelectionSource ISelectionProvider.SelectionSource
        {
            get
            {
                return SelectionSource.OriginalCollectionView;
            }
        }

        /// <summary>
        /// Gets the items to present.
        /// </summary>
        IEnumerable ISelectionProvider.Items
        {
            get
            {
                return Items;
            }
        }

        /// <summary>
        /// Gets the <see cref="T:System.ComponentModel.GroupDescription" /> for these items.
        /// </summary>
        GroupDescription ISelectionProvider.Description
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the <see cref="T:System.ComponentModel.SortDescription" /> for these items.
        /// </summary>
        SortDescription? ISelectionProvider.SortDescription
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Raised when selection state changes.
        /// </summary>
        event EventHandler ISelectionProvider.SelectionChanged
        {
            add
            {
                selectionChanged += value;
            }

            remove
            {
                selectionChanged -= value;
            }
        }

        #endregion

        /// <summary>
        /// Gets the <see cref="T:Ellemex.Framework.MediaLibrary.LibraryAdapter" /> that should be used with this view model.
        /// </summary>
        protected override LibraryAdapter LibraryAdapter
        {
            get
            {
                return MediaLibraries.LocalLibrary;
            }
        }

        /// <summary>
        /// Gets the title for the view
        /// </summary>
        public override string Title
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Gets a value indicating whether this view model represents a browsing experience
        /// </summary>
        public override bool IsBrowsingView
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Updates the query.
        /// </summary>
        private void UpdateQuery()
        {
            // Queries run on the library adapter; results are posted back through the dispatcher.
            LibraryAdapter.BeginInvoke(InvokeOnUIThread);
        }

        /// <summary>
        /// Queries the marked playlist and its items and publishes them on the UI thread.
        /// </summary>
        /// <param name="medialibrary">The medialibrary instance to invoke the execution on.</param>
        private void InvokeOnUIThread(MediaLibrary medialibrary)
        {
            try
            {
                this.QueryStarted();

                // Mixed kinds select the music marked playlist; any other set selects the
                // photo/video one.
                var playlistType = MediaKinds.Contains(MediaKind.Mixed) ? PlaylistType.MusicMarked : PlaylistType.PhotoVideoMarked;
                // FirstOrDefault leaves CurrentPlaylist null when no playlist of that type exists,
                // and then no playlist sort is applied.
                CurrentPlaylist = medialibrary.Entities.Playlist
                    .Where(playlist => playlist.TypeAsNumber == (int)playlistType)
                    .FirstOrDefault();

                // An empty list, not null, is published when MainQuery returns null.
                var items = new List<LibraryItemViewModel>();
                var query = MainQuery(medialibrary);
                if (query != null)
                {
                    items = query.ToList();
                }

                // Items and the view are set on the UI thread, since bound controls read them
                // there.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    Items = items;
                    ReportPropertyChanged("Items");
                    CreateCollectionView();
                }));
            }
            finally
            {
                // Always pairs with QueryStarted, even if the query throws.
                this.QueryFinished();
            }
        }

        /// <summary>
        /// The on select.
        /// </summary>
        private void CreateCollectionView()
        {
            // The default view belongs to the new Items list, so its sort settings start empty on
            // each rebuild.
            var collectionViewForGrid = (ListCollectionView)CollectionViewSource.GetDefaultView(Items);
            //custom sort if Music pivot is opened.
            if (MediaKinds.Contains(MediaKind.Mixed))
            {
                var settings = MiniHubViewSettingsHelper.Instance.DetailViewSettings["Main.MusicMarkedView"];
                var SorDescriptions = SortDescriptionsHelper.CreateSortDescriptionsByViewSetting(settings);
                // Music uses the view settings of the music marked view, with Position as the last
                // sort key.
                collectionViewForGrid.CustomSort = new MusicCustomSort(new SortDescriptionCollection(), SorDescriptions, new SortDescriptionCollection() { new SortDescription("Position", ListSortDirection.Ascending) });
            }
            else if (CurrentPlaylist != null)
            {
                // A sorting mode other than the four listed leaves the items in query order.
                var sortingMode = (PlaylistSortMode)CurrentPlaylist.SortingMode;
                if (sortingMode == PlaylistSortMode.CreationTime)
                {
                    collectionViewForGrid.SortDescriptions.Add(new SortDescription("ItemCreationTime", ListSortDirection.Ascending));
                }
                else if (sortingMode == PlaylistSortMode.InternalFirst)
                {
                    collectionViewForGrid.SortDescriptions.Add(new SortDescription("MediaKind", ListSortDirection.Ascending));
                    collectionViewForGrid.SortDescriptions.Add(new SortDescription("FileName", ListSortDirection.Ascending));
                }
                else if (sortingMode == PlaylistSortMode.Alphabetical)
                {
                    collectionViewForGrid.SortDescriptions.Add(new SortDescription("FileName", ListSortDirection.Ascending));
                }
                else if (sortingMode == PlaylistSortMode.CustomUser)
                {
                    collectionViewForGrid.SortDescriptions.Add(new SortDescription("Position", ListSortDirection.Ascending));
                }
            }

            CurrentCollectionView = collectionViewForGrid;
            ReportPropertyChanged("CurrentCollectionView");
        }

        /// <summary>
        /// On View Activated.
        /// </summary>
        protected override void OnActivated()
        {
            // Subscribed only while active and removed on deactivation, so hidden views are not
            // requeried.
            SmmNotificationHandler.Instance.ExternalMediaLibraryUpdate += ExternalMediaLibraryUpdateReceived;
        }

        /// <summary>
        /// On View Deactivated.
        /// </summary>
        protected override void OnDeactivated()
        {
            SmmNotificationHandler.Instance.ExternalMediaLibraryUpdate -= ExternalMediaLibraryUpdateReceived;
        }

        /// <summary>
        /// External Media Library Update Received.
        /// </summary>
        /// <param name="sender">Sender Object.</param>
        /// <param name="e">Event Argument</param>
        private void ExternalMediaLibraryUpdateReceived(object sender, EventArgs e)
        {
            // Re-querying the current pivot item if the media library file gets updated
            LibraryAdapter.BeginInvoke((Action<MediaLibrary>)((medialibrary) =>
            {
                var items = new List<LibraryItemViewModel>();
                var query = MainQuery(medialibrary);
                if (query != null)
                {
                    items = query.ToList();
                }

                // Republishes only when the results differ, avoiding needless view rebuilds; Items
                // is compared on the UI thread, where it is set.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    if (Items == null || !Items.SequenceEqual(items))
                    {
                        Items = items;
                        ReportPropertyChanged("Items");
                        CreateCollectionView();
                    }
                }));
            }));
        }

        /// <summary>
        /// Handles the Drag event of the items view control.
        /// </summary>
        /// <param name="items">Items to serialize.</param>
        /// <returns><see cref="T:System.Windows.DataObject" /> containing the serialized items.</returns>
        public DataObject Create(IList items)
        {
            var dataObject = new DataObject();
            var fileList = new StringCollection();
            var keyList = new FileKeyList();
            var sourceItems = items.OfType<IMediaItem>();

            // Drag and Drop
            if (items.OfType<ViewModeInfo>().FirstOrDefault() != null)
            {
                if (Items == null)
                {
                    // Invoke here waits for the result, because sourceItems is read right after.
                    LibraryAdapter.Invoke((Action<MediaLibrary>)(medialibrary =>
                    {
                        var query = new List<LibraryItemViewModel>();
                        var result = MainQuery(medialibrary);
                        if (result != null)
                        {
                            query = result.ToList();
                        }
                        sourceItems = query;
                    }), DispatcherPriority.Normal);
                }
                else
                {
                    sourceItems = Items;
                }
            }

            foreach (var item in sourceItems)
            {
                // Every dragged item is exported as a file path; only library items also add a
                // file key.
                var path = item.Uri.LocalPath;
                fileList.Add(path);
                var libraryItem = item as LibraryItemViewModel;
                if (libraryItem != null)
                {
                    keyList.Add(libraryItem.FileKey);
                }
            }

            // Formats are added only when they have content, so drop targets do not see empty
            // data.
            if (!keyList.Empty)
            {
                dataObject.SetData(keyList);
            }

            if (fileList.Count > 0)
            {
                dataObject.SetFileDropList(fileList);
            }

            return dataObject;
        }
    }
}
