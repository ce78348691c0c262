/*
 * Holds the state behind the face browsing view and fills it from the local media library.
 * BeginUpdateQuery loads every shown face through FacesQuery on the library's thread. On the
 * dispatcher, UpdateCollection makes that list StackCollection, with a filtered view grouped by
 * PersonKey, and UpdatePersonCollection later turns those groups into PersonCollection wrappers.
 * Detail views come either from StackCollection (InternalBuildFaceDetailView) or from a fresh
 * query (BuildGroupDetailCollectionView), both through SetDetailCollection. FaceItemViewMode
 * decides which page is current, and the selection methods keep SelectedItems and SelectedGroups
 * in step by person key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Ellemex.Framework.MediaLibrary;
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;
using Elnolin.Plugins.FaceRecognition.Helpers;
using Elnolin.Sdk;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// The face browsing view's state: the stacks of all persons' faces (StackCollection, grouped by
    /// person in StackCollectionView), the faces of the persons or group looked at
    /// (DetailCollection), the selection, and the queries that fill them from the local library.
    /// </summary>
    public abstract class FacesBrowsingViewModelBase : MainViewModelBase, ISelectionProvider
    {
        /// <summary>
        /// When this is null, HideOfflineFiles reads false and no settings-change handler is added.
        /// </summary>
        private readonly Lazy<ICoreSettings> coreSettings = CompositionHelper.Default.Container.GetExport<ICoreSettings>();
        /// <summary>
        /// Undefined counts as a main browsing mode in CheckIsMainFaceBrowsingMode.
        /// </summary>
        private FaceItemViewMode faceItemViewMode = FaceItemViewMode.Undefined;
        /// <summary>
        /// Starts as the shared empty list and never becomes null, because SetSelectedItems
        /// replaces null with it; IsSingleSelection and the selection provider members count on
        /// that.
        /// </summary>
        private IList<IUIMediaItem> selectedItems = EmptyItemsList;
        /// <summary>
        /// Null until a selection is set, and null again when SetSelectedItems runs while
        /// PersonCollection is null.
        /// </summary>
        private IList<CollectionViewGroupWrapper> selectedGroups;
        private IList<CollectionViewGroupWrapper> personCollection;
        private int thumbnailSize;
        private bool isFullPhotoView;
        private bool isItemInfoVisible;
        /// <summary>
        /// Only reported through CurrentGroupKey while the group detail view is current; -1 means
        /// no group.
        /// </summary>
        private long currentGroupKey = -1;

        protected FacesBrowsingViewModelBase()
        {
            this.InternalSelectedPersonFromStartPage = -1;
            // These lambdas stay subscribed for the object's whole life. The sender is cast with
            // as, so a sender of another type reaches the hooks as null.
            this.LibraryAdapter.FilesChanged += (sender, e) => this.OnFilesChanged(sender as Ellemex.Framework.MediaLibrary.MediaLibrary, e);
            this.LibraryAdapter.FolderRenamed += (sender, e) => this.OnFolderRenamed(sender as Ellemex.Framework.MediaLibrary.MediaLibrary, e);
            if (this.coreSettings != null)
            {
                // With string.Empty the weak event manager passes on changes of every settings
                // property, and the settings object does not keep this view model alive.
                PropertyChangedEventManager.AddHandler(this.coreSettings.Value, (sender, e) => this.OnCoreSettingsValueChanged(e), string.Empty);
            }
        }

        protected override LibraryAdapter LibraryAdapter
        {
            get { return MediaLibraries.LocalLibrary; }
        }

        public FaceItemViewMode FaceItemViewMode
        {
            get { return this.faceItemViewMode; }
            set
            {
                // The three Is...View flags are computed from the mode and have no setters, so
                // their changes are raised here too. There is no equality check, so setting the
                // same mode notifies again.
                this.faceItemViewMode = value;
                this.ReportPropertyChanged("FaceItemViewMode");
                this.ReportPropertyChanged("IsFaceStackView");
                this.ReportPropertyChanged("IsFaceDetailView");
                this.ReportPropertyChanged("IsGroupDetailView");
            }
        }

        public bool IsFaceStackView
        {
            get { return this.FaceItemViewMode == FaceItemViewMode.FaceStack; }
        }

        public bool IsFaceDetailView
        {
            get { return this.FaceItemViewMode == FaceItemViewMode.FaceThumbnail || this.FaceItemViewMode == FaceItemViewMode.FacePhotos; }
        }

        public bool IsGroupDetailView
        {
            get { return this.FaceItemViewMode == FaceItemViewMode.FacesGroupPhoto; }
        }

        /// <summary>
        /// Whole photos instead of face crops in the detail view.
        /// </summary>
        public bool IsFullPhotoView
        {
            get { return this.isFullPhotoView; }
            set
            {
                this.isFullPhotoView = value;
                // The mode only switches between FacePhotos and FaceThumbnail while a face detail
                // view is current. In stack or group view the flag is just stored, and
                // BuildFaceDetailView uses it next.
                if (this.IsFaceDetailView)
                {
                    this.FaceItemViewMode = value ? FaceItemViewMode.FacePhotos : FaceItemViewMode.FaceThumbnail;
                }

                if (this.DetailCollection != null)
                {
                    // The items already shown are switched at once, not only the ones made later.
                    foreach (var item in this.DetailCollection)
                    {
                        item.IsPhotoView = value;
                    }
                }

                this.ReportPropertyChanged("IsFullPhotoView");
            }
        }

        /// <summary>
        /// A person requested from outside (start page, sidebar): its key, its unnamed faces as ~key;
        /// 0 for none.
        /// </summary>
        public long FaceThumbnailPersonKey { get; set; }

        /// <summary>
        /// The person the detail view was opened for; -1 for none.
        /// </summary>
        protected long InternalSelectedPersonFromStartPage { get; set; }

        protected long CurrentGroupKey
        {
            // Reads -1 outside the group detail view, even though the field keeps its last key
            // until ResetFaceStackView clears it.
            get { return this.IsGroupDetailView ? this.currentGroupKey : -1; }
        }

        protected bool IsForceUpdated { get; set; }

        public bool IsFilterVisible { get; set; }

        public bool IsGroupingVisible { get; set; }

        public bool IsPersonFilterVisible { get; set; }

        public bool IsItemInfoEnabled
        {
            get { return !this.SelectedItems.IsNullOrEmpty(); }
        }

        public bool IsItemInfoVisible
        {
            get { return this.isItemInfoVisible; }
            set
            {
                this.isItemInfoVisible = value;
                this.ReportPropertyChanged("IsItemInfoVisible");
            }
        }

        protected bool HideOfflineFiles
        {
            // Read from the settings on every use, so a settings change applies to the next query
            // with no cached copy to refresh.
            get { return this.coreSettings != null && this.coreSettings.Value.HideOfflineFiles; }
        }

        public int ThumbnailSize
        {
            get { return this.thumbnailSize; }
            set
            {
                // An unchanged size does nothing. Otherwise the subclass hook runs before the
                // change is reported, so bindings see the new size after the subclass has reacted.
                if (this.thumbnailSize != value)
                {
                    this.thumbnailSize = value;
                    this.OnThumbnailSizeChanged(value);
                    this.ReportPropertyChanged("ThumbnailSize");
                }
            }
        }

        public MediaItemDisplayMode MediaItemDisplayMode { get; private set; }

        public ObservableCollection<FaceItemViewModel> StackCollection { get; private set; }

        /// <summary>
        /// Replaced by a new object on each reload rather than updated in place, so bindings must
        /// follow its change notification.
        /// </summary>
        public ListCollectionView StackCollectionView { get; private set; }

        /// <summary>
        /// Null until a detail view is built, and null again after ResetFaceStackView.
        /// </summary>
        public FaceItemCollection DetailCollection { get; private set; }

        public ICollectionView DetailCollectionView { get; private set; }

        /// <summary>
        /// The stacks (one per person) of the stack view.
        /// </summary>
        public IList<CollectionViewGroupWrapper> PersonCollection
        {
            get { return this.personCollection; }
        }

        public IList<IUIMediaItem> SelectedItems
        {
            get { return this.selectedItems; }
        }

        public IList<IUIMediaItem> SelectedFaceItems
        {
            // The same list as SelectedItems; both names are raised together whenever the
            // selection is set.
            get { return this.selectedItems; }
        }

        public bool IsSingleSelection
        {
            get { return this.selectedItems.Count == 1; }
        }

        public IList<CollectionViewGroupWrapper> SelectedGroups
        {
            get { return this.selectedGroups; }
        }

        /// <summary>
        /// The selected faces of named persons.
        /// </summary>
        protected IEnumerable<FaceItemViewModel> SelectedNamedPersonItems
        {
            // Faces with no person object are left out, as well as faces of unnamed persons.
            get { return this.SelectedFaceItems.OfType<FaceItemViewModel>().Where(item => item.Person != null && item.Person.PersonKind == FacePersonGroupingKind.NamedPerson); }
        }

        /// <summary>
        /// Every face of the selected stacks.
        /// </summary>
        protected IEnumerable<FaceItemViewModel> FaceStackSelectedItems
        {
            get
            {
                // Works by person. One selected face of person 7 yields every face in
                // StackCollection whose PersonKey is 7, since StackCollection holds the faces
                // before the view's filter.
                var personKeys = this.SelectedFaceItems.OfType<FaceItemViewModel>().Select(item => item.PersonKey).Distinct().ToList();
                return this.StackCollection == null ? Enumerable.Empty<FaceItemViewModel>() : this.StackCollection.Where(item => personKeys.Contains(item.PersonKey)).ToList();
            }
        }

        public virtual IList<IUIMediaItem> GroupSelectedItems
        {
            get { return EmptyItemsList; }
        }

        public virtual ICommand CopyToCommand
        {
            get { return null; }
        }

        public virtual ICommand ShowTaskbarPopupWindowCommand
        {
            get { return null; }
        }

        public void SetSelectedItems(IList<IUIMediaItem> items)
        {
            // Selected stacks are derived from the items' person keys: faces of persons 3 and 5
            // select the PersonCollection groups with PersonKey 3 or 5. Items that are not
            // FaceItemViewModel add no key.
            this.selectedItems = items ?? EmptyItemsList;
            var personKeys = this.selectedItems.OfType<FaceItemViewModel>().Select(item => item.PersonKey).Distinct().ToList();
            this.selectedGroups = this.personCollection == null ? null : this.personCollection.Where(group => personKeys.Contains(group.PersonKey)).ToList();
            this.ReportPropertyChanged("SelectedItems");
            this.ReportPropertyChanged("SelectedFaceItems");
            // Only this method raises SelectionChanged; SetSelectedGroups does not.
            var handler = this.SelectionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected void SetSelectedGroups(IEnumerable<CollectionViewGroupWrapper> groups)
        {
            // Works the other way round: each group's KeyItem becomes a selected item, so the item
            // list has one entry per group. A null groups throws in ToList.
            this.selectedGroups = groups.ToList();
            this.selectedItems = this.selectedGroups.Select(group => (IUIMediaItem)group.KeyItem).ToList();
            this.ReportPropertyChanged("SelectedItems");
            this.ReportPropertyChanged("SelectedFaceItems");
        }

        /// <summary>
        /// Marks (or unmarks) the items, then runs the action on the UI thread.
        /// </summary>
        public virtual void BeginSetMarked(IEnumerable<IUIMediaItem> items, bool value)
        {
            this.BeginSetMarked(items, value, null);
        }

        protected void BeginSetMarked(IEnumerable<IUIMediaItem> items, bool value, Action finished)
        {
            // The face items are copied first, so setting IsMarked cannot disturb enumeration of
            // the caller's sequence; other items are skipped. Marking happens on the calling
            // thread, and only the finished callback is queued to the dispatcher.
            foreach (var item in items.OfType<FaceItemViewModel>().ToList())
            {
                item.IsMarked = value;
            }

            if (finished != null)
            {
                this.Dispatcher.BeginInvoke(finished);
            }
        }

        /// <summary>
        /// Confirms the faces as faces of the person.
        /// </summary>
        public void ConfirmFaces(IEnumerable<FaceItemViewModel> faces, long personKey)
        {
            // Each face is confirmed by its own call, so if one call throws, the earlier ones have
            // already run. Nothing here reloads the shown collections.
            foreach (var face in faces.ToList())
            {
                FaceOperations.ConfirmFace(face.FaceKey, personKey);
            }
        }

        /// <summary>
        /// Loads all shown faces again (Force: also while a query runs).
        /// </summary>
        protected void BeginUpdateQuery(UpdateQueryMode mode)
        {
            this.QueryStarted();
            // The whole list is built on the library's thread, so no query work runs on the UI
            // thread. Only the finished list crosses to the dispatcher, where UpdateCollection
            // runs before QueryFinished.
            this.LibraryAdapter.BeginInvoke(mediaLibrary =>
                {
                    // Passing null asks FacesQuery for every face.
                    var collection = new ObservableCollection<FaceItemViewModel>(FacesQuery(mediaLibrary.Entities, null).ToList());
                    this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.UpdateCollection(collection);
                            this.QueryFinished();
                        }));
                });
        }

        /// <summary>
        /// Takes the loaded faces as the stack view's faces.
        /// </summary>
        protected virtual void UpdateCollection(ObservableCollection<FaceItemViewModel> collection)
        {
            this.StackCollection = collection;
            this.StackCollectionView = new ListCollectionView(collection);
            // The filter hides FaceState_Hide faces in the view only; StackCollection itself keeps
            // them.
            this.StackCollectionView.Filter = item => ((FaceItemViewModel)item).FaceKind != FaceState.FaceState_Hide;
            // Grouping by PersonKey gives one view group per person, which
            // DirectUpdatePersonCollection turns into the stacks.
            this.StackCollectionView.GroupDescriptions.Add(new PropertyGroupDescription("PersonKey"));
            this.ReportPropertyChanged("StackCollection");
            this.ReportPropertyChanged("StackCollectionView");
            // PersonCollection is rebuilt later at Background priority; until then it still holds
            // the previous stacks.
            this.UpdatePersonCollection();
        }

        protected void BuildFaceStackCollectionView()
        {
            // The mode is set first, so the stack flags change before the query returns.
            this.FaceItemViewMode = FaceItemViewMode.FaceStack;
            this.BeginUpdateQuery(UpdateQueryMode.Default);
        }

        /// <summary>
        /// Opens the detail view for the persons of the selected stacks.
        /// </summary>
        protected void BuildFaceDetailView()
        {
            this.FaceItemViewMode = this.IsFullPhotoView ? FaceItemViewMode.FacePhotos : FaceItemViewMode.FaceThumbnail;
            this.InternalBuildFaceDetailView();
        }

        /// <summary>
        /// Fills the detail view with the faces of a person (personKey; ~key: its unnamed faces) or,
        /// for 0, of the persons of the selected stacks.
        /// </summary>
        protected void InternalBuildFaceDetailView(long personKey = 0)
        {
            // A negative key is the bitwise complement of a person key and asks for that person's
            // Unnamed faces only: -6 gives key 5 (~-6). A positive key gives all of that person's
            // faces. For 0, the persons of the selected stacks are used. For -1 (~0), those same
            // persons are used but only their Unnamed faces are kept.
            long key = personKey < 0 ? ~personKey : personKey;
            var personKeys = key != 0 ? new List<long> { key } : (this.selectedGroups ?? new List<CollectionViewGroupWrapper>()).Select(group => group.PersonKey).Distinct().ToList();
            // Reads StackCollection, so before the stack query has finished the detail view comes
            // out empty.
            var source = this.StackCollection ?? new ObservableCollection<FaceItemViewModel>();
            this.SetDetailCollection(source.Where(item => personKeys.Contains(item.PersonKey) && (personKey >= 0 || item.FaceKind == FaceState.Unnamed)));
        }

        /// <summary>
        /// Fills the detail view with the confirmed faces of the group's persons.
        /// </summary>
        protected void BuildGroupDetailCollectionView(long groupKey, int groupingMode)
        {
            // The key is stored before the query starts, so CurrentGroupKey already reports it
            // while loading.
            this.currentGroupKey = groupKey;
            this.FaceItemViewMode = FaceItemViewMode.FacesGroupPhoto;
            this.QueryStarted();
            this.LibraryAdapter.BeginInvoke(mediaLibrary =>
                {
                    var personKeys = this.GetGroupPersons(mediaLibrary.Entities, groupKey).ToList();
                    // Both queries run on the library's thread. Only Confirmed faces of the
                    // group's persons are kept, so suggested and unnamed faces never appear in a
                    // group.
                    var faces = FacesQuery(mediaLibrary.Entities, null).Where(item => personKeys.Contains(item.PersonKey) && item.FaceKind == FaceState.Confirmed).ToList();
                    this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // Group views always show whole photos, whatever IsFullPhotoView says.
                            faces.ForEach(item => item.IsPhotoView = true);
                            this.SetDetailCollection(faces);
                            this.QueryFinished();
                        }));
                });
        }

        /// <summary>
        /// Shows the stacks again as they were (after a group was looked at).
        /// </summary>
        protected void ResetFaceStackView()
        {
            // The mode is left as it is. PersonCollection is rebuilt at once from the existing
            // stack view rather than by reloading faces.
            this.DetailCollection = null;
            this.DetailCollectionView = null;
            this.currentGroupKey = -1;
            this.ReportPropertyChanged("DetailCollection");
            this.ReportPropertyChanged("DetailCollectionView");
            this.DirectUpdatePersonCollection();
        }

        /// <summary>
        /// The modes of the view's main page: the stacks, or the page shown instead of them.
        /// </summary>
        protected static bool CheckIsMainFaceBrowsingMode(FaceItemViewMode mode)
        {
            // Description and FaceLicenseMessage count as main modes, as does Undefined, the
            // starting mode.
            return mode == FaceItemViewMode.FaceStack || mode == FaceItemViewMode.Description || mode == FaceItemViewMode.FaceLicenseMessage || mode == FaceItemViewMode.Undefined;
        }

        protected void RemoveFromStackCollection(FaceItemViewModel item)
        {
            if (item != null && this.StackCollection != null)
            {
                // ListCollectionView follows an ObservableCollection's changes, so the face also
                // leaves StackCollectionView; PersonCollection is not rebuilt here.
                this.StackCollection.Remove(item);
            }
        }

        /// <summary>
        /// Makes the stacks again from the grouped stack view.
        /// </summary>
        protected void UpdatePersonCollection()
        {
            // Background priority lets the view finish its grouping and other pending work first.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(this.DirectUpdatePersonCollection));
        }

        protected void DirectUpdatePersonCollection()
        {
            // Groups whose items are all filtered out get no stack.
            this.personCollection = this.StackCollectionView == null ? null :
                this.StackCollectionView.Groups.OfType<CollectionViewGroup>().Where(group => group.Items.Count > 0).Select(group => new CollectionViewGroupWrapper(group)).ToList();
            this.ReportPropertyChanged("PersonCollection");
        }

        /// <summary>
        /// Opens the taskbar button's popup menu.
        /// </summary>
        protected void ShowTaskbarPopupWindow(MenuItem menuItem)
        {
            if (menuItem != null)
            {
                menuItem.IsSubmenuOpen = true;
            }
        }

        /// <summary>
        /// The persons of the group.
        /// </summary>
        protected IEnumerable<long> GetGroupPersons(Entities entities, long groupKey)
        {
            // Distinct keeps a person once even when several rows link it to the group. When
            // offline files are shown, this list is the whole answer.
            var personKeys = entities.FaceGroupPerson.Where(row => row.FKGroup == groupKey).Select(row => row.FKPerson).Distinct().ToList();
            if (!this.HideOfflineFiles)
            {
                return personKeys;
            }

            // File.Exists runs in memory, so the files are loaded with ToList first. A file counts
            // as online when its Uri's local path exists on disk at this moment.
            var onlineFiles = entities.File.ToList().Where(file => file.Uri != null && System.IO.File.Exists(file.Uri.LocalPath)).Select(file => file.PKFile).ToList();
            // A person stays when at least one of its faces lies on an online file, so a person
            // whose photos are all offline drops out of the group.
            return personKeys.Where(key => entities.Face.Any(face => face.FKPerson == key && onlineFiles.Contains(face.FKFile))).ToList();
        }

        /// <summary>
        /// The face groups, by name.
        /// </summary>
        protected static IQueryable<FacesGroupViewModel> GroupQuery(Entities entities)
        {
            // Sorted by name in the store, then loaded before the view models are built.
            // AsQueryable wraps the in-memory list, so further queries on the result run in
            // memory.
            return entities.FaceGroup.OrderBy(group => group.GroupName).ToList()
                .Select(group => new FacesGroupViewModel(group.PKGroup, group.GroupName, group.FaceGroupSortingMode)).AsQueryable();
        }

        /// <summary>
        /// The shown faces (the given ones; null: all) of persons, with their photos' and persons'
        /// values; faces taken off, ignored or not identified yet are not shown.
        /// </summary>
        protected static IQueryable<FaceItemViewModel> FacesQuery(Entities entities, IEnumerable<long> faceKeys)
        {
            // The keys go into a HashSet for constant-time lookups; null lets every face in. Faces
            // with FKPerson -1 are skipped. For each face kept, its file and person are looked up
            // one by one, and a face whose file or person is not found is dropped instead of
            // failing. The lookups run lazily, so callers enumerate the result inside the library
            // call, as the ones here do with ToList.
            var keys = faceKeys == null ? null : new HashSet<long>(faceKeys);
            return (from face in entities.Face.ToList()
                    where (keys == null || keys.Contains(face.PKFace)) && face.FKPerson != -1 &&
                          (face.State == FaceState.Confirmed || face.State == FaceState.Suggested || face.State == FaceState.Unnamed)
                    let file = File.GetFile(entities, face.FKFile)
                    let person = entities.Person.FirstOrDefault(item => item.PKPerson == face.FKPerson)
                    where file != null && person != null
                    select CreateFaceItem(face, file, person)).AsQueryable();
        }

        public event EventHandler SelectionChanged;

        IEnumerable ISelectionProvider.SelectedItems
        {
            get { return this.SelectedItems; }
        }

        bool ISelectionProvider.IsEmptySelection
        {
            // Never throws on null, because selectedItems always holds a list.
            get { return this.SelectedItems.Count == 0; }
        }

        SelectionSource ISelectionProvider.SelectionSource
        {
            get { return default(SelectionSource); }
        }

        IEnumerable ISelectionProvider.Items
        {
            // Gives the current page's view: the grouped stack view in stack mode, otherwise the
            // detail view, which is null until a detail view is built.
            get { return this.IsFaceStackView ? (IEnumerable)this.StackCollectionView : this.DetailCollectionView; }
        }

        GroupDescription ISelectionProvider.Description
        {
            get { return null; }
        }

        SortDescription? ISelectionProvider.SortDescription
        {
            get { return null; }
        }

        /// <summary>
        /// Called only when the size really changed, before the change is reported.
        /// </summary>
        protected virtual void OnThumbnailSizeChanged(int newValue)
        {
        }

        /// <summary>
        /// Subscribed in the constructor to the local library's file changes; the base does
        /// nothing.
        /// </summary>
        protected virtual void OnFilesChanged(Ellemex.Framework.MediaLibrary.MediaLibrary sender, MediaLibraryFilesChangedEventArgs e)
        {
        }

        protected virtual void OnFolderRenamed(Ellemex.Framework.MediaLibrary.MediaLibrary mediaLibrary, FolderRenameEventArgs e)
        {
        }

        /// <summary>
        /// Gets every settings property change, because the handler was added with string.Empty.
        /// </summary>
        protected virtual void OnCoreSettingsValueChanged(PropertyChangedEventArgs e)
        {
        }

        private static FaceItemViewModel CreateFaceItem(Face face, File file, Person person)
        {
            // The person's name and key face come from the person row, so every face of one person
            // carries the same values.
            return new FaceItemViewModel(file)
            {
                FaceKey = face.PKFace,
                FaceGuid = face.Guid,
                FaceLocation = face.Location,
                FaceKind = face.State,
                MatchedFaceKey = face.FKMatchingFace,
                MatchingScore = face.MatchingScore,
                PersonKey = face.FKPerson,
                PersonName = person.PersonName,
                PersonKeyFace = person.FKKeyFace
            };
        }

        private void SetDetailCollection(IEnumerable<FaceItemViewModel> faces)
        {
            // The view is made over InternalItems, not over the collection itself. Both are new
            // objects on each call, so a previous detail view is simply dropped.
            this.DetailCollection = new FaceItemCollection(faces);
            this.DetailCollectionView = new ListCollectionView(this.DetailCollection.InternalItems);
            this.ReportPropertyChanged("DetailCollection");
            this.ReportPropertyChanged("DetailCollectionView");
        }
    }
}
