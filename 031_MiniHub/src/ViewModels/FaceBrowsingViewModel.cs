/*
 * Drives a face browser with two modes: a stack view grouping faces by person, and a detail view
 * built from the faces selected there. Each query takes a rising id from GenerateNextQueryId.
 * ExecuteQuery swaps in fresh grouped collections and runs the ordered query through the library
 * adapter. AddItemsInChunks then feeds the results to the UI dispatcher in chunks and abandons the
 * work once a newer id exists. QueryStarted and QueryFinished count overlapping queries to drive
 * IsLoading. Library updates and the settings callback rerun the query through UpdateQuery, which
 * also rebuilds the detail list for the current person.
 */
namespace MiniHub.ViewModels
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Threading;

    using Ellemex.Framework.MediaLibrary;
    using Ellemex.Framework.SmmContracts.MediaLibrary;
    using EvdaZa;
    using EvdaZa.Extensions;
    using Ellemex.MediaLibrary;
    using Elnolin.Sdk.Attributes;
    using Elnolin.Sdk.Helper;
    using Elnolin.Sdk.Resources;
    using Elnolin.Sdk.ViewModels;

    using MiniHub.Helper;

    [ExportViewModel("MainViewMode.FaceBrowsing")]
    public partial class FaceBrowsingViewModel : MainViewModelBase, IBrowsingViewModel, ISelectedItemsProvider, ISelectionProvider, IDragDataProvider
    {
        /// <summary>
        /// Registered as dependency properties so bindings notice each replacement; ExecuteQuery
        /// and CreateDetailCollectionView produce whole new views rather than changing the old
        /// ones.
        /// </summary>
        public static readonly DependencyProperty StackCollectionViewProperty =
            DependencyProperty.Register("StackCollectionView", typeof(ICollectionView), typeof(FaceBrowsingViewModel));
        public static readonly DependencyProperty DetailCollectionViewProperty =
            DependencyProperty.Register("DetailCollectionView", typeof(ICollectionView), typeof(FaceBrowsingViewModel));
        public static readonly DependencyProperty PersonCollectionViewProperty =
            DependencyProperty.Register("PersonCollectionView", typeof(ICollectionView), typeof(FaceBrowsingViewModel));

        /// <summary>
        /// Number of results gathered off the UI thread before one batch is posted to the
        /// dispatcher; 900 results arrive as batches of 400, 400 and 100.
        /// </summary>
        private const int ItemsPerChunk = 400;
        /// <summary>
        /// Used with the two face states below only in the filter that builds faceInfo, which skips
        /// faces carrying this person key.
        /// </summary>
        private const long PersonKeyUnknown = -1L;
        private const int FaceStateFinalized = 6;
        private const int FaceStateAssignedByUser = 2;

        /// <summary>
        /// Static, so the thumbnail choice is shared by every instance and survives mode changes;
        /// UseFaceThumbnail and UpdateCollection read it.
        /// </summary>
        private static bool showFaceThumbnail = true;

        public ICollectionView StackCollectionView
        {
            get { return (ICollectionView)GetValue(StackCollectionViewProperty); }
            protected set { SetValue(StackCollectionViewProperty, value); }
        }

        public ICollectionView DetailCollectionView
        {
            get { return (ICollectionView)GetValue(DetailCollectionViewProperty); }
            protected set { SetValue(DetailCollectionViewProperty, value); }
        }

        public override string SearchEmptyText
        {
            get { return Strings.IDS_MEDIAITEM_SEARCHEMPTY; }
        }
        
        public static bool ShowFaceThumbnail
        {
            get { return showFaceThumbnail; }
            set { showFaceThumbnail = value; }
        }

        public bool UseFaceThumbnail
        {
            get 
            { 
                // The stack view never uses face thumbnails, whatever the shared setting, which is
                // why SwitchToDetailView changes the mode before building detail items.
                if (IsFaceStackView)
                {
                    return false;
                }

                return ShowFaceThumbnail; 
            }
            set
            {
                if (ShowFaceThumbnail != value)
                {
                    ShowFaceThumbnail = value;
                }

                //also for already calculated FaceItemViewModels
                foreach (FaceItemViewModel faceItemViewModel in DetailCollection ?? Enumerable.Empty<FaceItemViewModel>())
                {
                    // Existing detail items are updated directly because each holds its own copy
                    // of the flag; a null DetailCollection leaves nothing to walk.
                    faceItemViewModel.UseFaceThumbnail = value;
                }

                ReportPropertyChanged("UseFaceThumbnail");
            }
        }

        public IList<CollectionViewGroupWrapper> SelectedGroups
        {
            get
            {
                return this.selectedGroups;
            }
        }

        public IList<FaceItemViewModel> SelectedPersonItems
        {
            get
            {
                return this.selectedPersonItems;
            }
        }

        protected IList<FaceItemViewModel> StackCollection
        {
            // Unwraps the view back to the ObservableCollection it was built over; the value is
            // null until a view has been assigned.
            get { return StackCollectionView == null ? null : (IList<FaceItemViewModel>)StackCollectionView.SourceCollection; }
        }

        protected IList<FaceItemViewModel> DetailCollection
        {
            get { return DetailCollectionView == null ? null : (IList<FaceItemViewModel>)DetailCollectionView.SourceCollection; }
        }

        public ICollectionView PersonCollectionView
        {
            get { return (ICollectionView)GetValue(PersonCollectionViewProperty); }
            protected set { SetValue(PersonCollectionViewProperty, value); }
        }

        private IList<CollectionViewGroupWrapper> PersonCollection
        {
            get { return this.personCollection; }
        }

        public bool IsQueryRunning
        {
            get { return this.numberOfRunningQueries > 0; }
        }

        public bool IsFaceStackView
        {
            get { return this.CurrentFaceViewMode == FaceItemViewMode.FaceStack; }
        }

        public bool IsFaceDetailView
        {
            get { return this.CurrentFaceViewMode == FaceItemViewMode.FaceThumbnail; }
        }

        public FaceItemViewMode CurrentFaceViewMode
        {
            get
            {
                // The mode is stored as the current item of faceItemViewModes, so moving that
                // view's current item is what raises faceItemViewModes_CurrentChanged.
                return (FaceItemViewMode)this.faceItemViewModes.CurrentItem;
            }
            set
            {
                if (this.faceItemViewModes.CurrentItem.Equals(value))
                {
                    return;
                }

                // Only the two values yielded by RawFaceItemViewModes can become current; any
                // other value trips Trace.Fail and leaves the mode unchanged.
                if (this.faceItemViewModes.Contains(value))
                {
                    this.faceItemViewModes.MoveCurrentTo(value);
                }
                else
                {
                    System.Diagnostics.Trace.Fail("Invalid view mode!");
                }
            }
        }

        protected override string ContentType
        {
            get { return "ContentType.ImageVideo"; }
        }

        public override string Title
        {
            get
            {
                return "";
            }
        }

        public IEnumerable<FaceItemViewModel> Items { get; private set; }

        protected override LibraryAdapter LibraryAdapter
        {
            get
            {
                return MediaLibraries.LocalLibrary;
            }
        }

        private static IEnumerable<FaceItemViewMode> RawFaceItemViewModes
        {
            get
            {
                // Order matters: the constructor's MoveCurrentToFirst makes FaceStack the starting
                // mode.
                yield return FaceItemViewMode.FaceStack;
                yield return FaceItemViewMode.FaceThumbnail;
            }
        }

        public bool CanSingleSelect
        {
            get
            {
                return this.CurrentFaceViewMode == FaceItemViewMode.FaceThumbnail;
            }
        }

        public override bool IsBrowsingView
        {
            get
            {
                return true;
            }
        }

        protected FaceBrowsingViewModel()
        {
            this.faceItemViewModes = CollectionViewSource.GetDefaultView(RawFaceItemViewModes);
            // Positioned on FaceStack before the first push so the history's bottom entry is a
            // real mode.
            this.faceItemViewModes.MoveCurrentToFirst();
            this.faceItemViewModeHistory.Push(this.CurrentFaceViewMode);
            // Subscribed after the initial push, so setting the first mode does not run the
            // history logic.
            this.faceItemViewModes.CurrentChanged += this.faceItemViewModes_CurrentChanged;

            // UpdateQuery is handed to the settings wrapper as a callback, giving it a way to
            // rerun the current query.
            this.coreSettings = new CoreSettingsWrapper(UpdateQuery);
        }

        private int GenerateNextQueryId()
        {
            // The interlocked increment gives each query a unique, rising id; chunk work tagged
            // with an id below currentQueryId treats itself as outdated and stops.
            return System.Threading.Interlocked.Increment(ref this.currentQueryId);
        }

        private void faceItemViewModes_CurrentChanged(object sender, EventArgs e)
        {
            // Keeps a back-stack of modes: a new mode is pushed, and a mode already on the stack
            // pops everything above it. From [FaceStack], moving to FaceThumbnail gives
            // [FaceStack, FaceThumbnail]; moving back pops to [FaceStack].
            if (this.faceItemViewModeHistory.Count == 0 || this.faceItemViewModeHistory.Peek() != this.CurrentFaceViewMode)
            {
                if (this.faceItemViewModeHistory.Contains(this.CurrentFaceViewMode))
                {
                    while (this.faceItemViewModeHistory.Peek() != this.CurrentFaceViewMode)
                    {
                        this.faceItemViewModeHistory.Pop();
                    }
                }
                else
                {
                    this.faceItemViewModeHistory.Push(this.CurrentFaceViewMode);
                }
            }

            // Stack groups and detail faces are different item sets, so returning to the stack
            // view empties the selection through SetSelectedItems, which raises the selection
            // events.
            if (CurrentFaceViewMode == FaceItemViewMode.FaceStack)
            {
                this.SetSelectedItems(new IUIMediaItem[0]);
            }

            // All three mode-derived properties are raised here because the setter only moves the
            // view's current item.
            ReportPropertyChanged("CurrentFaceViewMode");
            ReportPropertyChanged("IsFaceDetailView");
            ReportPropertyChanged("IsFaceStackView");
        }

        protected override void OnItemContextChanged(object oldValue, object newValue)
        {
            base.OnItemContextChanged(oldValue, newValue);
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            // Each activation restarts in the stack view and reloads it; the library-update
            // subscription is removed again in OnDeactivated.
            this.SwitchToStackView();

            SmmNotificationHandler.Instance.ExternalMediaLibraryUpdate += this.ExternalMediaLibraryUpdateReceived;
        }

        public void SwitchToStackView()
        {
           if (this.CurrentFaceViewMode != FaceItemViewMode.FaceStack)
            {
                this.CurrentFaceViewMode = FaceItemViewMode.FaceStack;
            }

            // Delayed query execution in order to prevent tearing of the face item height.
            LibraryAdapter.BeginInvoke(DispatcherPriority.ApplicationIdle,
               (MediaLibrary mediaLibrary) =>
               {
                   // The adapter callback only hops back to this object's dispatcher, where
                   // ExecuteQuery must run because it sets dependency properties and reads
                   // IsFaceStackView.
                   Dispatcher.BeginInvoke((Action)delegate()
                   {
                       // Taking the id just before starting makes this query the newest, so any
                       // earlier one still adding chunks stops.
                       int queryId = this.GenerateNextQueryId();

                       this.QueryStarted();
                       this.ExecuteQuery(queryId, null);
                   });
               });

            ReportPropertyChanged("Title");
        }

        public void SwitchToDetailView()
        {
            if (CurrentFaceViewMode == FaceItemViewMode.FaceStack)
            {
                // The detail view is reached only from the stack view with something selected;
                // otherwise nothing changes.
                if(selectedItems.IsNullOrEmpty())
                {
                    return;
                }

                // The first selected face decides currentPersonKey, which UpdateQuery later uses
                // to rebuild the detail list after a refresh.
                this.currentPersonKey = selectedItems.OfType<FaceItemViewModel>().First().PersonKey;
                // The mode must change before CreateDetailCollectionView, since UseFaceThumbnail
                // returns false while still in the stack view and each item copies that value.
                CurrentFaceViewMode = FaceItemViewMode.FaceThumbnail;
                    
                DetailCollectionView = CreateDetailCollectionView(selectedItems.OfType<FaceItemViewModel>());

                ReportPropertyChanged("Title");

                // Narrows the selection to the first item, matching CanSingleSelect in the detail
                // view.
                this.SetSelectedItems(selectedItems.Take(1).ToArray());
            }
        }

        private ICollectionView CreateDetailCollectionView(IEnumerable<FaceItemViewModel> sourceCollection)
        {
            ObservableCollection<FaceItemViewModel> collection = new ObservableCollection<FaceItemViewModel>();
            ICollectionView collectionView = CollectionViewSource.GetDefaultView(collection);
            // Groups by person and sorts best match first; sort descriptions apply in order, so
            // FileName only breaks ties in MatchingScore.
            GroupDescription description = new PersonGroupDescription();

            collectionView.GroupDescriptions.Add(description);
            collectionView.SortDescriptions.Add(new SortDescription("MatchingScore", ListSortDirection.Descending));
            collectionView.SortDescriptions.Add(new SortDescription("FileName", ListSortDirection.Ascending));

            foreach (FaceItemViewModel faceItemViewModel in sourceCollection)
            {
                // Items keep their own copy of the thumbnail flag, which UseFaceThumbnail's setter
                // later refreshes through DetailCollection.
                faceItemViewModel.UseFaceThumbnail = this.UseFaceThumbnail;
                collection.Add(faceItemViewModel);
            }

            // Keep selected items around, as the CollectionView doesn't keep them around.
            selectedPersonItems = collection.ToList();

            return collectionView;
            
        }

        private void ExecuteQuery(int queryId, Action<IEnumerable<FaceItemViewModel>> postProcess)
        {
            // Create group description.
            GroupDescription description = new PersonKeyDescription();

            // Create a collection and set the group description.
            ObservableCollection<FaceItemViewModel> collection = new ObservableCollection<FaceItemViewModel>();
            // A fresh collection and view per query, so chunks from an older query only ever touch
            // that query's own collection.
            ICollectionView collectionView = CollectionViewSource.GetDefaultView(collection);
            collectionView.GroupDescriptions.Add(description);

            // Set the collection. This should also adapt the StackView, so make sure that
            // everything is in order before that.
            StackCollectionView = collectionView;
            // The person list is rebuilt from scratch as well; it stays empty until the last chunk
            // arrives and UpdatePersonCollection fills it.
            personCollection = new ObservableCollection<CollectionViewGroupWrapper>();
            PersonCollectionView = CollectionViewSource.GetDefaultView(personCollection);
            PersonCollectionView.GroupDescriptions.Add(new FaceStackGroupDescription());

            System.Diagnostics.Trace.TraceInformation("FaceBrowsingViewModel.ExecuteQuery()");

            // Grab the view mode in the UIThread; the query runs in the mediathread in chunks.
            bool isFaceStackView = IsFaceStackView;

            // From here on the work runs through the library adapter; results reach the bound
            // collection only through the Dispatcher calls in AddItemsInChunks.
            LibraryAdapter.BeginInvoke(
                (MediaLibrary mediaLibrary) =>
                {
                    // do the filtering here. We can now use our query instance
                    IQueryable<FaceItemViewModel> baseQuery = this.BaseQuery(mediaLibrary.Entities);
                    IOrderedQueryable<FaceItemViewModel> query;
                    // The stack order matches the order UpdatePersonCollection gives to groups:
                    // person kind, then name, then key, with the key separating people who share a
                    // name.
                    if (isFaceStackView)
                    {
                        query = baseQuery.OrderBy(item => item.PersonKindAsNumber)
                                                        .ThenBy(item => item.PersonName)
                                                        .ThenBy(item => item.PersonKey);
                    }
                    else
                    {
                        query = baseQuery.OrderBy(item => item.PersonName)
                                                        .ThenBy(item => item.PersonKey);
                    }
                    // Enumeration happens inside AddItemsInChunks, which also disposes the
                    // enumerator.
                    this.AddItemsInChunks(queryId, collection, query.GetEnumerator(), postProcess);
                });

        }

        private void AddItemsInChunks(
            int queryId,
            ObservableCollection<FaceItemViewModel> collection, IEnumerator<FaceItemViewModel> enumerator, Action<IEnumerable<FaceItemViewModel>> postProcess)
        {
            try
            {
                // The flags travel into each dispatcher call as arguments, not through the
                // closure, because isFirstChunk is set to false right after posting and a captured
                // local would read that later value.
                bool isFirstChunk = true;
                bool isLastChunk = false;
                do
                {
                    // Get a chunk of unfinalized FaceItems. We have to offload the expensive verification of
                    // FaceItems into the background thread to not doze off the UIThread.
                    List<FaceItemViewModel> cache = new List<FaceItemViewModel>(ItemsPerChunk);

                    // Each pass builds a new cache list, so every posted delegate keeps its own
                    // chunk even while the next pass fills another.
                    int itemsInChunks;
                    for (itemsInChunks = 0; itemsInChunks < ItemsPerChunk; itemsInChunks++)
                    {
                        // Check that the queryId we are working with is up to date.
                        if (queryId < this.currentQueryId)
                        {
                            // No, stop the query to not waste time.
                            return;
                        }

                        // Exhaustion marks the last chunk; with zero results the very first pass
                        // posts an empty chunk flagged both first and last, which clears the
                        // collection and builds an empty person list.
                        if (!enumerator.MoveNext())
                        {
                            // Last chunk.
                            isLastChunk = true;
                            break;
                        }

                        cache.Add(enumerator.Current);
                    }

                    // Background priority lets input and rendering go first; calls posted at the
                    // same priority run in the order posted, so the first chunk's Clear precedes
                    // any additions.
                    Dispatcher.BeginInvoke(DispatcherPriority.Background,
                                            (Action<bool, bool>)((isFirstChunkInternal, isLastChunkInternal) =>
                                                {
                                                    // Add the finalized FaceItems to the queue.

                                                    // Check that the queryId we are working with is up to date.
                                                    if (queryId < this.currentQueryId)
                                                    {
                                                        // No, stop the query to not wasting time.
                                                        return;
                                                    }

                                                    // Only the first chunk clears, so later chunks
                                                    // append: 900 results give Clear plus 400 adds, then
                                                    // 400 adds, then 100.
                                                    if (isFirstChunkInternal)
                                                    {
                                                        collection.Clear();
                                                    }

                                                    foreach (FaceItemViewModel item in cache)
                                                    {
                                                        // Check that the queryId we are working with is up to date.
                                                        if (queryId < this.currentQueryId)
                                                        {
                                                            // No, stop the query to not wasting time.
                                                            return;
                                                        }

                                                        collection.Add(item);
                                                    }

                                                    // Reapplies the thumbnail flag to the whole
                                                    // collection after each chunk; this only has an
                                                    // effect in the detail view.
                                                    this.UpdateCollection(collection);

                                                    if (isLastChunkInternal)
                                                    {
                                                        // Groups are complete only after the last item, so
                                                        // the person list is built once here.
                                                        this.UpdatePersonCollection();

                                                        // Update the last finished query if the queryId we worked with is newer than the last one set.
                                                        if (this.lastFinishedQueryId < queryId)
                                                        {
                                                            // Keeps the highest finished id, so a query
                                                            // finishing late never lowers it.
                                                            this.lastFinishedQueryId = queryId;
                                                        }
                                                    }
                                                }),
                                isFirstChunk, isLastChunk);
                    isFirstChunk = false;
                }
                while (enumerator.Current != null);
            }
            finally
            {
                // The finally block also runs when a stale query returns early, so an abandoned
                // query still reaches QueryFinished.
                enumerator.Dispose();

                // Posted after every chunk call at the same priority, so it runs after them and
                // postProcess receives the collection as those chunks left it.
                Dispatcher.BeginInvoke(DispatcherPriority.Background,
                                        (Action)(() =>
                                            {
                                                if (postProcess != null)
                                                {
                                                    postProcess(collection);
                                                }
                                                QueryFinished();
                                            }));
            }
        }
        
        protected void QueryStarted()
        {
            // Only the 0→1 and 1→0 transitions raise IsQueryRunning and toggle IsLoading: two
            // overlapping queries count 1, 2, 1, 0 and notify twice in all.
            if (System.Threading.Interlocked.Increment(ref this.numberOfRunningQueries) == 1)
            {
                ReportPropertyChanged("IsQueryRunning");
                IsLoading = true;
            }
        }

        protected void QueryFinished()
        {
            if (System.Threading.Interlocked.Decrement(ref this.numberOfRunningQueries) == 0)
            {
                ReportPropertyChanged("IsQueryRunning");
                IsLoading = false;
            }
        }

        protected void UpdateCollection(ObservableCollection<FaceItemViewModel> collection)
        {
            // Stack view items are left alone because the stack view never shows face thumbnails.
            if (!IsFaceStackView && collection != null)
            {
                foreach (FaceItemViewModel faceItemViewModel in collection)
                {
                    faceItemViewModel.UseFaceThumbnail = ShowFaceThumbnail;
                }
            }
        }

        private void UpdatePersonCollection()
        {
            // In the detail view the freshly created person list stays empty.
            if (IsFaceStackView && this.personCollection != null)
            {
                this.personCollection.Clear();
                // Each CollectionViewGroup holds at least one item, so Items[0] stands for its
                // group; sorting by its kind, name and key repeats the stack query's order.
                IOrderedEnumerable<CollectionViewGroup> orderedGroups = StackCollectionView.Groups
                                                                            .OfType<CollectionViewGroup>()
                                                                            .OrderBy(group => ((FaceItemViewModel)(group.Items[0])).PersonKindAsNumber)
                                                                            .ThenBy(group => ((FaceItemViewModel)(group.Items[0])).PersonName)
                                                                            .ThenBy(group => ((FaceItemViewModel)(group.Items[0])).PersonKey);  

                foreach (var group in orderedGroups)
                {
                    // Wrapping each group lets SetSelectedGroups receive whole persons and flatten
                    // them to their faces.
                    this.personCollection.Add(new CollectionViewGroupWrapper(group));
                }
            }
        }

        private void UpdateQuery()
        {
            // Serves as the refresh entry point for the settings callback and library updates; a
            // new id first makes any running query outdated.
            int queryId = this.GenerateNextQueryId();

            Action<IEnumerable<FaceItemViewModel>> postProcess = (IEnumerable<FaceItemViewModel> items) =>
                {
                    // Once the refreshed results are in, the detail view is rebuilt from faces
                    // still belonging to currentPersonKey, using the new items rather than the old
                    // ones.
                    DetailCollectionView = CreateDetailCollectionView(items.Where(item => item.PersonKey == currentPersonKey));
                };

            if (CurrentFaceViewMode == FaceItemViewMode.FaceStack)
            {
                // The stack view needs no post-processing, since UpdatePersonCollection already
                // rebuilt the person list.
                postProcess = null;
            }

            this.QueryStarted();
            this.ExecuteQuery(queryId, postProcess);
        }

        public override ICommand OverviewCommand
        {
            get
            {
               // A new command object is created on every read; it is enabled only in the detail
               // view and leads back to the stack view.
               return new GenericCommand
                {
                    CanExecuteCallback = a => this.IsFaceDetailView,
                    ExecuteCallback = a => this.SwitchToStackView(),
                };
            }
        }

        /// <summary>
        /// Returns the first item of the selection, or null when the selection is empty.
        /// </summary>
        [PropertyDependency("SelectedItems")]//We need this because all other dependencies are not exported
        public IUIMediaItem SelectedItem
        {
            get
            {
                return this.selectedItems.FirstOrDefault();
            }
        }

        public IList<IUIMediaItem> SelectedItems
        {
            get
            {
                return this.selectedItems;
            }
        }

        [PropertyDependency("SelectedItems")]
        public bool IsSingleSelection
        {
            get
            {
                return this.selectedItems.Count == 1;
            }
        }

        [PropertyDependency("SelectedItems")]
        public bool IsEmptySelection
        {
            get
            {
                return this.selectedItems.Count == 0;
            }
        }

        public void SetSelectedItems(IList<IUIMediaItem> value)
        {
            IUIMediaItem oldControlledViewModel = this.SelectedItem;

            // A null list becomes EmptyItemsList, so Count-based properties like IsSingleSelection
            // never see null.
            this.selectedItems = value ?? EmptyItemsList;

            IUIMediaItem newControlledViewModel = this.SelectedItem;

            // Raises the property change, then the ISelectionProvider event, then
            // OnSelectedItemChanged only when the first item differs by reference.
            this.OnSelectedItemsChanged();
            this.selectionChanged(this, System.EventArgs.Empty);

            if (oldControlledViewModel != newControlledViewModel)
            {
                this.OnSelectedItemChanged(oldControlledViewModel, newControlledViewModel);
            }
        }

        public void SetSelectedGroups(IEnumerable<CollectionViewGroupWrapper> value)
        {
            // Snapshotted with ToList so later changes to the caller's sequence do not alter the
            // stored groups.
            this.selectedGroups = value.ToList();
            this.OnSelectedGroupsChanged();
            this.ReportPropertyChanged("SelectedGroups");
        }

        private void OnSelectedGroupsChanged()
        {
            if (this.SelectedGroups.Count > 0)
            {
                // Flattens every selected group into its items: two groups of 3 and 5 faces select
                // 8 items, and anything not an IUIMediaItem is dropped by OfType.
                System.Collections.Generic.IEnumerable<object> selectedItems = this.SelectedGroups
                                                    .SelectMany(
                                                    (CollectionViewGroupWrapper itemGroup) => { return itemGroup.Items; },
                                                    (itemGroup, item) => { return item; });
                this.SetSelectedItems(selectedItems.OfType<IUIMediaItem>().ToList());
            }
            else
            {
                this.SetSelectedItems(new IUIMediaItem[0]);
            }
        }

        protected virtual void OnSelectedItemsChanged()
        {
            this.ReportPropertyChanged("SelectedItems");
        }

        /// <summary>
        /// Empty hook for subclasses, called by SetSelectedItems only when the first selected item
        /// changes.
        /// </summary>
        protected virtual void OnSelectedItemChanged(IUIMediaItem oldValue, IUIMediaItem newValue)
        {
        }

        /// <summary>
        /// Builds drag data from the current selection: each IMediaItem adds its local path to a
        /// file drop list, and library items also add their file key; each format is set only if
        /// non-empty.
        /// </summary>
        public DataObject Create(IList items)
        {
            // ReSharper disable CFCheckSumNonCollection

            var dataObject = new DataObject();

            var fileDrop = new StringCollection();
            var fileKeyList = new FileKeyList();

            foreach (var item in this.selectedItems.OfType<IMediaItem>())
            {
                var path = item.Uri.LocalPath;
                fileDrop.Add(path);
                var libraryItem = item as LibraryItemViewModel;
                if (libraryItem != null)
                {
                    fileKeyList.Add(libraryItem.FileKey);
                }
            }

            if (!fileKeyList.Empty)
            {
                dataObject.SetData(fileKeyList);
            }

            if (fileDrop.Count > 0)
            {
                dataObject.SetFileDropList(fileDrop);
            }

            return dataObject;

            // ReSharper restore CFCheckSumNonCollection
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();

            // Fills faceInfo through the adapter with the person key of each face that has a known
            // person and a finalized or user-assigned state; a person with several such faces
            // appears several times.
            this.LibraryAdapter.BeginInvoke(mediaLibrary =>
                {
                    // Prime the person cache.
                    this.faceInfo = mediaLibrary.Entities.Face
                        .Where(f => f.FKPerson != PersonKeyUnknown && (f.StateInternal == FaceStateFinalized || f.StateInternal == FaceStateAssignedByUser))
                        .Select(f => f.FKPerson).ToList();
                });
        }

        protected override void OnDeactivated()
        {
            // Pairs with the subscription in OnActivated, so an inactive view stops reacting to
            // library updates.
            SmmNotificationHandler.Instance.ExternalMediaLibraryUpdate -= this.ExternalMediaLibraryUpdateReceived;
        }

        private void ExternalMediaLibraryUpdateReceived(object sender, EventArgs e)
        {
            this.LibraryAdapter.BeginInvoke(mediaLibrary =>
                {
                    // Recomputed with the same filter as OnLoaded, so the comparison below sees
                    // like with like.
                    List<long> newFaceInfo = mediaLibrary.Entities.Face
                        .Where(f => f.FKPerson != PersonKeyUnknown && (f.StateInternal == FaceStateFinalized || f.StateInternal == FaceStateAssignedByUser))
                        .Select(f => f.FKPerson).ToList();

                    // Only if the info has changed, we update the query.
                    if (!this.faceInfo.SequenceEqual(newFaceInfo))
                    {
                        // SequenceEqual compares order and count, so a face reassigned or newly
                        // finalized counts as a change; UpdateQuery is sent to the dispatcher
                        // since it replaces bound views.
                        this.faceInfo = newFaceInfo;

                        Dispatcher.BeginInvoke((Action)this.UpdateQuery);
                    }
                });
        }

        #region ISelectionProvider Members

        System.Collections.IEnumerable Elnolin.Sdk.ViewModels.ISelectionProvider.SelectedItems
        {
            get { return this.SelectedItems; }
        }

        bool Elnolin.Sdk.ViewModels.ISelectionProvider.IsSingleSelection
        {
            get { return this.IsSingleSelection; }
        }

        bool Elnolin.Sdk.ViewModels.ISelectionProvider.IsEmptySelection
        {
            get { return this.IsEmptySelection; }
        }

        Elnolin.Sdk.ViewModels.SelectionSource Elnolin.Sdk.ViewModels.ISelectionProvider.SelectionSource
        {
            // Identifies this provider to consumers as the media browser selection.
            get { return SelectionSource.MediaBrowser; }
        }

        System.Collections.IEnumerable Elnolin.Sdk.ViewModels.ISelectionProvider.Items
        {
            get
            {
                return this.Items;
            }
        }

        GroupDescription Elnolin.Sdk.ViewModels.ISelectionProvider.Description
        {
            // No grouping or sort is reported to selection consumers.
            get { return null; }
        }

        SortDescription? Elnolin.Sdk.ViewModels.ISelectionProvider.SortDescription
        {
            get { return null; }
        }

        /// <summary>
        /// Starts with an empty delegate so SetSelectedItems can raise it when nobody has
        /// subscribed.
        /// </summary>
        private event System.EventHandler selectionChanged = delegate { };
        event System.EventHandler Elnolin.Sdk.ViewModels.ISelectionProvider.SelectionChanged
        {
            add { this.selectionChanged += value; }
            remove { this.selectionChanged -= value; }
        }

        #endregion

        #region Fields
        /// <summary>
        /// Replaced as a whole by SetSelectedItems and not changed in place.
        /// </summary>
        private IList<IUIMediaItem> selectedItems = EmptyItemsList;
        private IList<CollectionViewGroupWrapper> selectedGroups;
        private IList<FaceItemViewModel> selectedPersonItems;

        /// <summary>
        /// Back-stack of modes kept by faceItemViewModes_CurrentChanged; its bottom entry is the
        /// FaceStack pushed by the constructor and is never popped.
        /// </summary>
        private Stack<FaceItemViewMode> faceItemViewModeHistory = new Stack<FaceItemViewMode>();
        private ICollectionView faceItemViewModes;
        /// <summary>
        /// Id of the newest query, read without locking by chunk loops to detect that they are
        /// outdated.
        /// </summary>
        private int currentQueryId;
        /// <summary>
        /// Highest id whose last chunk has been processed on the UI side.
        /// </summary>
        private int lastFinishedQueryId;
        /// <summary>
        /// Count of queries between QueryStarted and QueryFinished, changed only with Interlocked.
        /// </summary>
        private int numberOfRunningQueries;
        /// <summary>
        /// Person shown in the detail view, set by SwitchToDetailView and used by UpdateQuery's
        /// post-processing filter.
        /// </summary>
        private long currentPersonKey;

        private CoreSettingsWrapper coreSettings;

        private ObservableCollection<CollectionViewGroupWrapper> personCollection;
        /// <summary>
        /// Person keys of qualifying faces, set by OnLoaded and replaced when an external update
        /// finds a difference.
        /// </summary>
        private IEnumerable<long> faceInfo;
        #endregion
    }
}
