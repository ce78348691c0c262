/*
 * Drives the face-browsing screen. It shows faces grouped per person in a stack view, one person's
 * or one group's faces in a detail view, and user-defined face groups. Static change events for
 * faces, persons, groups and marks may be raised off the UI thread, so handlers copy the event
 * data first and then marshal onto the Dispatcher to edit StackCollection, DetailCollection,
 * facePersonList and faceGroupList. Library reads go through LibraryAdapter.BeginInvoke, and their
 * results come back through Dispatcher.BeginInvoke. Group face counts are batched in
 * changedGroupPersons and flushed by a one-second timer. Command properties build a new
 * GenericCommand on every read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Objects;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using EvdaZa;
using EvdaZa.Extensions;
using EvdaZa.Helper;
using Ellemex.License;
using Ellemex.MediaLibrary;

using Elnolin.Plugins.FaceRecognition.Dialogs;
using Elnolin.Plugins.FaceRecognition.Helpers;
using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Dialogs;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    using System.ComponentModel.Composition;

    /// <summary>
    /// Export makes the type itself resolvable from the composition container, and the two
    /// ExportViewModel attributes register the same class under two view-model names, so either key
    /// yields this implementation.
    /// </summary>
    [Export]
    [ExportViewModel("FaceRecognitionPlugin.FacesBrowsingViewModel")]
    [ExportViewModel("MainViewMode.FaceBrowsing")]
    public class FacesBrowsingViewModel : FacesBrowsingViewModelBase, IQuickSlideshowPlayer, ISendMailer, IEditImageItemsProvider
    {
        /// <summary>
        /// Matches the first ExportViewModel name on the class; if one of them changes, the other
        /// must change with it, or lookups by this constant stop matching the export.
        /// </summary>
        public const string ContractName = "FaceRecognitionPlugin.FacesBrowsingViewModel";

        /// <summary>
        /// Threshold for FaceConfirmed updates: above this many confirmed detail items, the detail
        /// view is refreshed once instead of raising one removing event per item.
        /// </summary>
        private const Int32 MassItemsCount = 20;
        /// <summary>
        /// Rebuilt from faceGroupList by CreateGroupCategory, one category per group in list order;
        /// it is exposed live through FaceGroupCollection, so clearing it notifies bound views at
        /// once.
        /// </summary>
        private readonly ObservableCollection<FacesGroupCategory> faceGroupCollection = new ObservableCollection<FacesGroupCategory>();
        /// <summary>
        /// Cleared and refilled on every read of FacePersonCollection; it holds no state between
        /// reads.
        /// </summary>
        private readonly ObservableCollection<FacesPersonItem> facePersonCollection = new ObservableCollection<FacesPersonItem>();

        /// <summary>
        /// Master list of group view models. LoadGroup fills it, GenerateEmptyGroup appends to it
        /// and DeleteFaceGroupCommand removes from it. Group-count updates look groups up here by
        /// GroupKey.
        /// </summary>
        private List<FacesGroupViewModel> faceGroupList = new List<FacesGroupViewModel>();
        /// <summary>
        /// One FacesPersonViewModel per PersonKey, created on demand by GeneratePersons; every
        /// face's Person property points at an entry in this list, so removing an entry makes the
        /// next GeneratePersons build a fresh one.
        /// </summary>
        private List<FacesPersonViewModel> facePersonList = new List<FacesPersonViewModel>();

        /// <summary>
        /// NaN marks "not yet read from settings"; the static getters fill it on first use, and the
        /// value is then shared by all instances.
        /// </summary>
        private static double sizeFactor = Double.NaN;
        private static Double heightToWidthFactor = Double.NaN;
        /// <summary>
        /// The group whose detail view is or was last shown; GoToCorrectView sets it, SetViewMode
        /// clears it when not in group detail view, and it stores the group's own selection.
        /// </summary>
        private FacesGroupViewModel currentSelectedGroup;
        /// <summary>
        /// True until the stack view is first entered from main browsing; that first entry takes
        /// the full GoToCorrectView route, and later entries only check whether the description
        /// view is needed.
        /// </summary>
        private Boolean isFirstStackView = true;

        /// <summary>
        /// Undefined means a fresh entry into browsing; GoToCorrectView then opens a group's
        /// detail, and SetViewMode builds the stack view instead of only refreshing.
        /// </summary>
        private FaceItemViewMode previousFaceItemViewMode;

        /// <summary>
        /// Pending count updates, keyed by group key with -1 for face changes not tied to a group;
        /// values are person keys. faceCountUpdateTimer_Tick swaps it for a new dictionary when
        /// flushing.
        /// </summary>
        private Dictionary<Int64, IEnumerable<Int64>> changedGroupPersons = new Dictionary<Int64, IEnumerable<Int64>>();

        /// <summary>
        /// Started on deactivation and stopped on activation or on its first tick, so the thumbnail
        /// cache is trimmed once, only after the view has stayed inactive for the configured delay.
        /// </summary>
        private DispatcherTimer deactivatedTimer;
        /// <summary>
        /// Debounces group face counting: UpdatePersonGroupFaceCount restarts it, and the tick
        /// processes everything gathered in changedGroupPersons.
        /// </summary>
        private DispatcherTimer faceCountUpdateTimer;

        /// <summary>
        /// Hooks the static change events before any data loads, so changes from any source reach
        /// this instance; the handlers do their own marshalling onto the Dispatcher.
        /// </summary>
        public FacesBrowsingViewModel()
        {
            FaceOperations.PersonChanged += FaceOperations_PersonChanged;
            FaceOperations.FaceChanged += FaceOperations_FaceChanged;
            FacesPersonViewModel.PersonChanged += FacesPersonViewModel_PersonChanged;
            FacesGroupViewModel.GroupChanged += FacesGroupViewModel_GroupChanged;
            FaceItemViewModel.FaceChanged += this.FaceItemViewModel_FaceChanged;
            // Uses the same settings key that OnThumbnailSizeChanged writes, so the size chosen by
            // the user is restored here.
            this.ThumbnailSize = (Int32)FaceViewHelper.Instance.Settings.GetThumbnailSize("Plugin.ImageVideoFaceView");
            // Created disabled with a delay taken from settings and background priority;
            // OnDeactivated is what starts it.
            deactivatedTimer = new DispatcherTimer(TimeSpan.FromSeconds(Properties.Settings.Default.DelaySecondsForCutDownCache), DispatcherPriority.Background, Deactivated_Tick,
                                                   Dispatcher) {IsEnabled = false};
            // A one-second, background-priority timer bound to the constructing thread's
            // dispatcher and created disabled; only UpdatePersonGroupFaceCount starts it.
            faceCountUpdateTimer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Background, this.faceCountUpdateTimer_Tick, System.Windows.Threading.Dispatcher.CurrentDispatcher)
                                                                {IsEnabled = false};
        }

        /// <summary>
        /// Returns the live observable collection, not a copy, so binding sees every rebuild made
        /// by CreateGroupCategory.
        /// </summary>
        public IList<FacesGroupCategory> FaceGroupCollection
        {
            get { return this.faceGroupCollection; }
        }

        /// <summary>
        /// In group detail view, leaves out the group being shown, so an add-to-group target list
        /// never offers that same group; e.g. with groups A, B and C while viewing B, it yields A
        /// and C. The filter is lazy and is evaluated each time it is enumerated.
        /// </summary>
        public IEnumerable<FacesGroupCategory> CurrentFaceGroupCollection
        {
            get
            {
                if (this.IsGroupDetailView)
                {
                    FacesGroupViewModel groupItem = this.ItemContext as FacesGroupViewModel;

                    if (groupItem != null)
                    {
                        return this.faceGroupCollection.Where(item => item.GroupKey != groupItem.GroupKey);
                    }
                }
                return this.faceGroupCollection;
            }
        }

        /// <summary>
        /// Rebuilds the sorted list of named persons on every read with an insertion sort on
        /// SidebarTitle (current culture, case-insensitive). Each new item goes before every
        /// existing item that is not smaller, e.g. with ["Anna", "Carl"], "bob" has one smaller
        /// title and goes to index 1. Persons of other grouping kinds are skipped.
        /// </summary>
        public IList<FacesPersonItem> FacePersonCollection
        {
            get
            {
                this.facePersonCollection.Clear();

                foreach (FacesPersonViewModel person in this.facePersonList.Where(person => person.PersonKind == FacePersonGroupingKind.NamedPerson))
                {
                    FacesPersonItem personItem = new FacesPersonItem(-1L, person.PersonName, person.PersonKeyFacePath, person);
                    // The number of existing titles strictly smaller than the new one is its
                    // insert position; among equal titles a later person is placed before earlier
                    // ones. The cost is quadratic in the number of named persons.
                    Int32 insertIndex = this.facePersonCollection.Count(existingItem => String.Compare(existingItem.SidebarTitle, personItem.SidebarTitle, StringComparison.CurrentCultureIgnoreCase) < 0);
                    this.facePersonCollection.Insert(insertIndex, personItem);
                }

                return this.facePersonCollection;
            }
        }

        /// <summary>
        /// True only when the toggle set is non-empty and every item in it is marked; a null or
        /// empty set gives false. The attribute ties its recalculation to SelectedItems.
        /// </summary>
        [PropertyDependency("SelectedItems")]
        public Boolean IsCompleteSelectionMarked
        {
            get
            {
                if (this.ToggleMarkedItems.IsNullOrEmpty())
                {
                    return false;
                }
                return !this.ToggleMarkedItems.Any(s => s.IsMarked == false);
            }
        }

        /// <summary>
        /// Joins the resource text and SelectedPersonName with one space, in the current culture.
        /// </summary>
        [PropertyDependency("SelectedItems")]
        public String IsThisPerson => String.Format(CultureInfo.CurrentCulture, "{0} {1}", Resources.Strings.IDS_PLUGIN_FACES_NOTPERSONFACE, this.SelectedPersonName);

        /// <summary>
        /// Uses the first selected face's person name; if that name is empty, it falls back to the
        /// first detail item's name, and it yields an empty string when both are missing.
        /// </summary>
        [PropertyDependency("SelectedItems")]
        public String SelectedPersonName
        {
            get
            {
                String name = this.SelectedFaceItems.IsNullOrEmpty() ? "" : this.SelectedFaceItems.OfType<FaceItemViewModel>().First().PersonName;
                if (String.IsNullOrEmpty(name))
                {
                    name = this.DetailCollection.IsNullOrEmpty() ? "" : this.DetailCollection.First().PersonName;
                }
                return name;
            }
        }

        /// <summary>
        /// Outside face detail view, any selection counts. In face detail view an empty detail
        /// collection gives false; otherwise it is true when every detail item has a name, or when
        /// something is selected.
        /// </summary>
        [PropertyDependency("SelectedItems")]
        public Boolean IsThereSelectedPerson
        {
            get
            {
                if (!this.IsFaceDetailView)
                {
                    return this.SelectedItems.Any();
                }
                if (this.DetailCollection.IsNullOrEmpty())
                {
                    return false;
                }
                return !this.DetailCollection.Any(item => String.IsNullOrEmpty(item.PersonName)) || this.SelectedItems.Any();
            }
        }

        /// <summary>
        /// The items ToggleMarkedCommand acts on: null without a selection, FaceStackSelectedItems
        /// in stack view, and the selected faces otherwise.
        /// </summary>
        private System.Collections.Generic.IEnumerable<FaceItemViewModel> ToggleMarkedItems
        {
            get
            {
                if (this.SelectedFaceItems.IsNullOrEmpty())
                {
                    return null;
                }

                if (this.IsFaceStackView)
                {
                    return this.FaceStackSelectedItems;
                }

                return this.SelectedFaceItems.OfType<FaceItemViewModel>();
            }
        }
        
        /// <summary>
        /// The setter raises the change notification only when the reference changes, so setting
        /// the same group again notifies nothing.
        /// </summary>
        public FacesGroupViewModel CurrentSelectedGroup
        {
            get
            {
                return this.currentSelectedGroup;
            }

            set
            {
                if (!ReferenceEquals(value, this.currentSelectedGroup))
                {
                    this.currentSelectedGroup = value;
                    this.ReportPropertyChanged("CurrentSelectedGroup");
                }
            }
        }

        /// <summary>
        /// Read from settings once; values outside 0 to 1 are replaced by 1, e.g. 1.5 becomes 1
        /// while 0.6 is kept. A NaN setting fails both comparisons, stays NaN and is therefore read
        /// again on every access.
        /// </summary>
        public static Double ThumbnailSizeFactor
        {
            get
            {
                if (Double.IsNaN(sizeFactor))
                {
                    sizeFactor = Properties.Settings.Default.ThumbnailSizeFactor;

                    // check value limits
                    if (sizeFactor < 0 || sizeFactor > 1)
                    {
                        sizeFactor = 1;
                    }
                }

                return sizeFactor;
            }
        }

        /// <summary>
        /// Only negative values are replaced by 1; there is no upper bound, so e.g. 1.33 is kept as
        /// stored.
        /// </summary>
        public static Double ThumbnailHeightToWidthFactor
        {
            get
            {
                if (Double.IsNaN(heightToWidthFactor))
                {
                    heightToWidthFactor = Properties.Settings.Default.ThumbnailHeightToWidthFactor;

                    // check value limits
                    if (heightToWidthFactor < 0)
                    {
                        heightToWidthFactor = 1;
                    }
                }

                return heightToWidthFactor;
            }
        }

        /// <summary>
        /// Product of the two checked factors, e.g. 0.5 × 1.2 = 0.6; each factor is loaded lazily
        /// on first use.
        /// </summary>
        public static Double MixedFactor
        {
            get
            {
                return ThumbnailSizeFactor * ThumbnailHeightToWidthFactor;
            }
        }

        /// <summary>
        /// Picks the singular or plural resource text; recalculated when IsSingleSelection changes.
        /// </summary>
        [PropertyDependency("IsSingleSelection")]
        public String DeleteFileMenuHeader
        {
            get
            {
                return this.IsSingleSelection ? Sdk.Resources.Strings.IDS_DELETE_FILE : Sdk.Resources.Strings.IDS_DELETE_FILES;
            }
        }

        [PropertyDependency("IsSingleSelection")]
        public String RenameFileMenuHeader
        {
            get
            {
                return this.IsSingleSelection ? Sdk.Resources.Strings.IDS_RENAME_FILE : Sdk.Resources.Strings.IDS_RENAME_FILES;
            }
        }

        /// <summary>
        /// Singular text only when every selected face belongs to one person, as
        /// IsSingleGroupSelection defines it.
        /// </summary>
        [PropertyDependency("IsSingleGroupSelection")]
        public String DeletePersonsMenuHeader
        {
            get
            {
                return this.IsSingleGroupSelection ? Resources.Strings.IDS_PLUGIN_FACES_DELETE_PERSON : Resources.Strings.IDS_PLUGIN_FACES_DELETE_PERSONS;
            }
        }

        [PropertyDependency("IsSingleGroupSelection")]
        public String AddToGroupMenuHeader
        {
            get
            {
                return this.IsSingleGroupSelection ? Resources.Strings.IDS_PLUGIN_FACES_ADDTO_GROUP : Resources.Strings.IDS_PLUGIN_FACES_ADDTO_GROUP_MANY;
            }
        }

        /// <summary>
        /// Plain auto-property with no notification; GoToCorrectView and GoToFaceLicenseView raise
        /// the property change by hand after setting it.
        /// </summary>
        public Boolean IsHeaderVisible { get; set; }

        #region Event

        /// <summary>
        /// Raised by RenamePersonCommand with null event data just before inline name editing is
        /// started for a single person.
        /// </summary>
        public event EventHandler<EventArgs> RenamingPerson;

        /// <summary>
        /// Raised once per face just before it leaves the detail collection, in FaceConfirmed
        /// handling and in UpdateFaces.
        /// </summary>
        public event EventHandler<DetailCollectionItemRemovingEventArgs> DetailCollectionItemRemoving;

        /// <summary>
        /// Static, so it reaches listeners of every instance; it reports group Add, Remove and
        /// Rename.
        /// </summary>
        public static event EventHandler<FacesGroupEventArgs> FacesGroupChanged;

        /// <summary>
        /// The delegate is copied into a local first, so an unsubscribe between the null check and
        /// the call cannot leave it null; listeners receive a null sender.
        /// </summary>
        private void ReportDetailCollectionItemRemoving(DetailCollectionItemRemovingEventArgs args)
        {
            EventHandler<DetailCollectionItemRemovingEventArgs> temp = this.DetailCollectionItemRemoving;
            temp?.Invoke(null, args);
        }

        /// <summary>
        /// Same copy-then-invoke pattern as above, with this instance as sender.
        /// </summary>
        private void OnFacesGroupChange(FacesGroupEventArgs e)
        {
            EventHandler<FacesGroupEventArgs> temp = FacesGroupChanged;
            temp?.Invoke(this, e);
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// The flag is set right away, while the forced query runs later on the dispatcher;
        /// SetViewMode reads the flag, and clears it when it triggers its own forced requery.
        /// </summary>
        private void MediaLibraryAdapter_DeviceChanged(object sender, MediaLibraryDeviceChangedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(
                                            () =>
                                            {
                                                this.BeginUpdateQuery(UpdateQueryMode.Force);
                                            }));

            this.IsForceUpdated = true;
        }

        /// <summary>
        /// Copies the face fields into plain metadata on the raising thread, so the queued UI work
        /// reads only these copies and never the entity objects.
        /// </summary>
        private void FaceOperations_FaceChanged(object sender, FaceDataChangedEventArgs e)
        {
            FaceDataChangedType type = e.ChangedType;

            // gather metadata
            List<FaceChangedMetadata> facesMetadata = e.Faces.Select(face => new FaceChangedMetadata
                                                                                 {
                                                                                         FaceKey = face.PKFace,
                                                                                         PersonKey = face.FKPerson,
                                                                                         FileKey = face.FKFile,
                                                                                         FaceKind = face.State,
                                                                                         FaceGuid = face.Guid,
                                                                                         MatchedFaceKey = face.FKMatchingFace,
                                                                                         MatchingScore = face.MatchingScore
                                                                                 }).ToList();

            this.Dispatcher.BeginInvoke(new Action(
                                            () =>
                                            {
                                                this.FaceOperations_FaceChanged(type, facesMetadata);

                                                // update person face counting information and re-sort person items
                                                UpdatePersonGroupFaceCount(-1L, facesMetadata.Select(face => face.PersonKey).Distinct().ToList());

                                                // After a modification in Description mode, faces
                                                // may now exist, so the view choice is re-evaluated,
                                                // but only while this view is active.
                                                if (type == FaceDataChangedType.FaceModified && this.FaceItemViewMode == FaceItemViewMode.Description)
                                                {
                                                    if (this.IsActive)
                                                    {
                                                        this.SwitchToCorrectView();
                                                    }
                                                }
                                            }));
        }

        /// <summary>
        ///     Update the original old face according face metadata, return whether changing happened or not.
        /// </summary>
        private Boolean UpdateFaceProperties(FaceItemViewModel oldFace, FaceChangedMetadata faceMetadata)
        {
            // A null argument or a key mismatch changes nothing and returns false.
            if (oldFace == null || faceMetadata == null || oldFace.FaceKey != faceMetadata.FaceKey)
            {
                return false;
            }

            // True only when the kind changes to Confirmed: Suggested → Confirmed gives true, and
            // Confirmed → Confirmed gives false.
            Boolean isFacePickingState = oldFace.FaceKind != faceMetadata.FaceKind && faceMetadata.FaceKind == FaceState.Confirmed;

            oldFace.PersonKey = faceMetadata.PersonKey;
            oldFace.FaceKind = faceMetadata.FaceKind;
            oldFace.FaceGuid = faceMetadata.FaceGuid;
            oldFace.MatchedFaceKey = faceMetadata.MatchedFaceKey;
            oldFace.MatchingScore = faceMetadata.MatchingScore;
            // Only a positive person key refreshes that person's face set; faces with key zero or
            // -1 are updated in place only.
            if (oldFace.PersonKey > 0)
            {
                FacesPersonViewModel oldPerson = this.facePersonList.FirstOrDefault(person => person.PersonKey == oldFace.PersonKey);
                oldPerson?.UpdateFace(oldFace);
            }

            return isFacePickingState;
        }

        /// <summary>
        /// Runs on the UI thread with the copied metadata and routes by change type; an empty batch
        /// does nothing.
        /// </summary>
        private void FaceOperations_FaceChanged(FaceDataChangedType type, IEnumerable<FaceChangedMetadata> facesMetadata)
        {
            if (facesMetadata.IsNullOrEmpty())
            {
                return;
            }

            switch (type)
            {
                // Removes the faces from both stack and detail, then switches to the description
                // view if the visible collection became empty.
                case FaceDataChangedType.FaceReset:
                case FaceDataChangedType.FaceDeleted:
                    {
                        List<Int64> keys = facesMetadata.Select(item => item.FaceKey).ToList();
                        RemoveFaceFromCollection(keys);
                        RemoveFaceFromDetailCollection(keys);
                        GoToFaceDescriptionView();
                        break;
                    }
                // Modified faces are removed and then queried again by UpdateFaces, rather than
                // edited in place.
                case FaceDataChangedType.FaceModified:
                    UpdateFaces(facesMetadata);
                    GoToFaceDescriptionView();
                    break;

                case FaceDataChangedType.UnnamedFaceNamed:
                    // Unnamed faces that were given a name are rebuilt under their new person.
                    ProcessUnamedFaceNamed(facesMetadata);
                    break;

                // Confirmations are applied in place on existing stack items; without a stack
                // collection the whole batch is ignored.
                case FaceDataChangedType.FaceConfirmed:
                    {
                        if (this.StackCollection == null)
                        {
                            break;
                        }

                        List<FaceItemViewModel> confirmChangedItems = new List<FaceItemViewModel>();
                        Boolean isFacePickingState = false;
                        foreach (FaceChangedMetadata face in facesMetadata)
                        {
                            FaceItemViewModel oldFace = this.StackCollection.Where(item => item.FaceKey == face.FaceKey).FirstOrDefault();
                            if (oldFace != null)
                            {
                                // The flag is overwritten for each face, so the detail check that
                                // follows uses only the current face's result.
                                isFacePickingState = this.UpdateFaceProperties(oldFace, face);
                                if (isFacePickingState && this.DetailCollection != null)
                                {
                                    FaceItemViewModel detailItem = this.DetailCollection.FirstOrDefault(item => item.FaceKey == face.FaceKey);
                                    if (detailItem != null)
                                    {
                                        if (isFacePickingState)
                                        {
                                            confirmChangedItems.Add(detailItem);
                                        }
                                    }
                                }
                            }
                        }

                        // update detail view
                        if (confirmChangedItems.Count() > MassItemsCount)
                        {
                            // directly refresh to make faster
                            if (this.DetailCollectionView != null)
                            {
                                // Above MassItemsCount, one Refresh replaces per-item events; e.g.
                                // 25 confirmations give one refresh, while 5 give five removing
                                // events and one batched notification.
                                this.DetailCollectionView.Refresh();
                            }
                        }
                        else
                        {
                            // Small batch: each item is announced through
                            // DetailCollectionItemRemoving before the single collection
                            // notification.
                            foreach (var item in confirmChangedItems)
                            {
                                this.ReportDetailCollectionItemRemoving(new DetailCollectionItemRemovingEventArgs
                                                                                { RemovingItem = item });
                            }

                            // Reports the confirmed items in one Remove notification, passing the
                            // same list for both item arguments.
                            this.DetailCollection?.ReportCollectionChanged(new NotifyCustomCollectionChangedEventArgs(NotifyCustomCollectionChangedAction.Remove, confirmChangedItems, confirmChangedItems));
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Rebuilds faces that moved from an unnamed person to a named one. The person is read on
        /// the library thread, then on the UI thread its faces are taken out of the stack, given
        /// the new name, regrouped under a fresh person view model and added back with the key face
        /// first.
        /// </summary>
        private void ProcessUnamedFaceNamed(IEnumerable<FaceChangedMetadata> facesMetadata)
        {
            if (facesMetadata.IsNullOrEmpty())
            {
                return;
            }

            // The person key comes from the first metadata item only, and the whole batch is
            // handled as that person's faces.
            Int64 personKey = facesMetadata.First().PersonKey;

            LibraryAdapter.BeginInvoke(mediaLibrary =>
            {
                // Runs on the library thread; if the person no longer exists, nothing further is
                // queued.
                Person person = mediaLibrary.Entities.Person.FirstOrDefault(item => item.PKPerson == personKey);
                if (person == null)
                {
                    return;
                }

                Int64 personKeyFaceKey = person.FKKeyFace;
                String newPersonName = person.PersonName;

                this.Dispatcher.BeginInvoke(new Action(
                                                () =>
                                                {
                                                    // The stack collection can be gone by the time the
                                                    // queued work runs; in that case the update is
                                                    // dropped.
                                                    if (this.StackCollection == null)
                                                    {
                                                        return;
                                                    }

                                                    // Dropping the existing person view model makes
                                                    // GeneratePersons create a new one that carries the
                                                    // new name and key face.
                                                    FacesPersonViewModel oldPerson = this.facePersonList.FirstOrDefault(item => item.PersonKey == personKey);
                                                    if (oldPerson != null)
                                                    {
                                                        this.facePersonList.Remove(oldPerson);
                                                    }

                                                    var personFaces = new List<FaceItemViewModel>();
                                                    var changedPersons = new List<Int64>();
                                                    foreach (FaceChangedMetadata face in facesMetadata)
                                                    {
                                                        FaceItemViewModel oldFace = this.StackCollection.Where(item => item.FaceKey == face.FaceKey).FirstOrDefault();
                                                        if (oldFace != null)
                                                        {
                                                            // Records each face's person key before its
                                                            // properties change, so both the old and the new
                                                            // person counts are refreshed later.
                                                            if (!changedPersons.Contains(oldFace.PersonKey))
                                                            {
                                                                changedPersons.Add(oldFace.PersonKey);
                                                            }

                                                            // The face leaves the stack before its properties
                                                            // change and comes back at the end, which places it
                                                            // in its new person's group.
                                                            this.RemoveFromStackCollection(oldFace);
                                                            UpdateUnnamedFaceProperty(oldFace, face, newPersonName);
                                                            personFaces.Add(oldFace);
                                                        }
                                                    }

                                                    // regenerate person
                                                    this.GeneratePersons(personFaces);

                                                    // The key face goes to the front so it is the first
                                                    // of its person's items added to StackCollection,
                                                    // which is the order UpdatePersonKeyFace expects.
                                                    FaceItemViewModel keyFace = personFaces.FirstOrDefault(item => item.FaceKey == personKeyFaceKey);
                                                    if (keyFace != null)
                                                    {
                                                        personFaces.Remove(keyFace);
                                                        personFaces.Insert(0, keyFace);
                                                    }

                                                    foreach (FaceItemViewModel item in personFaces)
                                                    {
                                                        this.StackCollection.Add(item);

                                                        if (!changedPersons.Contains(item.PersonKey))
                                                        {
                                                            changedPersons.Add(item.PersonKey);
                                                        }
                                                    }

                                                    // Notifies count changes for old and new persons
                                                    // alike, rebuilds the person collection, and
                                                    // rebuilds the detail view if it showed this person.
                                                    this.OnPersonFacesCountChanged(changedPersons);
                                                    this.DirectUpdatePersonCollection();
                                                    this.ResetFaceDetailView(personKey);
                                                }));
            });
        }

        /// <summary>
        /// Copies only the kind, name and guid; the face's PersonKey is not assigned here.
        /// </summary>
        private static void UpdateUnnamedFaceProperty(FaceItemViewModel oldFace, FaceChangedMetadata faceMetaData, String newPersonName)
        {
            oldFace.FaceKind = faceMetaData.FaceKind;
            oldFace.PersonName = newPersonName;
            oldFace.FaceGuid = faceMetaData.FaceGuid;
        }

        /// <summary>
        /// Copies key, key-face key and name from the entity on the raising thread before queuing
        /// the UI work.
        /// </summary>
        private void FaceOperations_PersonChanged(object sender, PersonDataChangedEventArgs e)
        {
            FaceDataChangedType type = e.ChangedType;
            Int64 personKey = e.Person.PKPerson;
            Int64 personKeyFaceKey = e.Person.FKKeyFace;
            String personName = e.Person.PersonName;
            this.Dispatcher.BeginInvoke(new Action(
                                            () =>
                                            {
                                                this.FaceOperations_PersonChanged(type, personKey, personKeyFaceKey, personName);
                                            }));
        }

        /// <summary>
        /// Runs on the UI thread with the copied values.
        /// </summary>
        private void FaceOperations_PersonChanged(FaceDataChangedType type, Int64 personKey, Int64 personKeyFaceKey, String personName)
        {
            switch (type)
            {
                case FaceDataChangedType.PersonAdded:
                    {
                        this.UpdatePersonCollection();
                        break;
                    }

                // Removes the person's faces from stack and detail, drops its view model and
                // requeries every group's person list, one library call per group.
                case FaceDataChangedType.PersonDeleted:
                    {
                        // remove stack items
                        if (!this.StackCollection.IsNullOrEmpty())
                        {
                            List<Int64> keys = this.StackCollection.Where(item => item.PersonKey == personKey).Select(item => item.FaceKey).ToList();
                            this.RemoveFaceFromCollection(keys);
                            this.UpdatePersonCollection();
                        }

                        // remove detail items
                        if (!this.DetailCollection.IsNullOrEmpty())
                        {
                            List<Int64> keys = this.DetailCollection.Where(item => item.PersonKey == personKey).Select(item => item.FaceKey).ToList();
                            this.RemoveFaceFromDetailCollection(keys);
                        }

                        FacesPersonViewModel person = this.facePersonList.Where(item => item.PersonKey == personKey).FirstOrDefault();
                        if (person != null)
                        {
                            this.facePersonList.Remove(person);
                        }

                        foreach (FacesGroupViewModel group in this.faceGroupList)
                        {
                            this.UpdateGroupPersonCount(group.GroupKey);
                        }

                        this.GoToFaceDescriptionView();
                        break;
                    }

                // A negative key-face key with a positive person key is treated as a change from
                // unnamed to named; only the person collection is rebuilt.
                case FaceDataChangedType.PersonModified:
                    {
                        if (personKeyFaceKey < 0 && personKey > 0)
                        {
                            // unnamed -> named person, re-make
                            FacesPersonViewModel person = this.facePersonList.Where(item => item.PersonKey == personKey).FirstOrDefault();
                            if (person != null)
                            {
                                this.facePersonList.Remove(person);
                                this.UpdatePersonCollection();
                            }
                        }
                        else if (!this.StackCollection.IsNullOrEmpty())
                        {
                            // named person, change key face, no need to change sorting
                            IEnumerable<FaceItemViewModel> faces = this.StackCollection.OfType<FaceItemViewModel>().Where(item => item.PersonKey == personKey);
                            // For a named person, the new key-face key is written into every stack
                            // face of that person and into its person view model, then the group
                            // wrapper is told KeyItem changed.
                            foreach (FaceItemViewModel face in faces)
                            {
                                face.PersonKeyFace = personKeyFaceKey;
                                face.Person.PersonKeyFaceKey = personKeyFaceKey;
                            }

                            CollectionViewGroupWrapper personGroup = this.PersonCollection?.FirstOrDefault(item => item.PersonKey == personKey);
                            personGroup?.ReportPropertyChanged("KeyItem");
                        }

                        break;
                    }

                case FaceDataChangedType.PersonRenamed:
                    {
                        if (!this.StackCollection.IsNullOrEmpty() && this.PersonCollection != null)
                        {
                            CollectionViewGroupWrapper personGroup = this.PersonCollection.FirstOrDefault(item => item.PersonKey == personKey);
                            // Skips the update when the group already shows the new name, so
                            // repeating a rename causes no extra notifications.
                            if (personGroup != null && personGroup.PersonName != personName)
                            {
                                var faceItems = this.StackCollection.OfType<FaceItemViewModel>().Where(item => item.PersonKey == personKey).ToList();
                                foreach (FaceItemViewModel item in faceItems)
                                {
                                    item.PersonName = personName;
                                    item.Person.SetPersonName(personName);
                                }

                                personGroup.ReportPropertyChanged("PersonName");
                            }
                        }

                        break;
                    }

                case FaceDataChangedType.PersonMerged:
                    // The detail view is reset first, so it shows the merged target person before
                    // the person collection is rebuilt.
                    this.ResetFaceDetailView(personKey);
                    this.UpdatePersonCollection();
                    break;
            }
        }

        /// <summary>
        /// Acts only in face detail view, and only when the detail view is empty or already shows
        /// the target person; it then selects that person's group and rebuilds. If the person has
        /// no group in PersonCollection, nothing changes.
        /// </summary>
        private void ResetFaceDetailView(Int64 targetPersonKey)
        {
            if (this.IsFaceDetailView && this.PersonCollection != null)
            {
                if (this.DetailCollection.IsNullOrEmpty() || this.DetailCollection.First().PersonKey == targetPersonKey)
                {
                    IEnumerable<CollectionViewGroupWrapper> selectedPersons = this.PersonCollection.Where(item => item.PersonKey == targetPersonKey);
                    if (selectedPersons.Any())
                    {
                        this.SetSelectedGroups(selectedPersons);
                        this.InternalBuildFaceDetailView();
                    }
                }
            }
        }

        /// <summary>
        /// Handles renames and drops raised by group view models; other actions are ignored.
        /// </summary>
        private void FacesGroupViewModel_GroupChanged(object sender, FacesGroupEventArgs e)
        {
            switch (e.GroupAction)
            {
                case FacesGroupAction.Rename:
                    {
                        // The renamed group already carries the new name, so it always matches
                        // itself; more than one match means another group has the name. E.g.
                        // renaming "Family" to "Work" while "Work" exists gives 2 matches and
                        // reverts via SetOldName.
                        IEnumerable<FacesGroupViewModel> groups = this.faceGroupList.Where(item => item.GroupName == e.GroupItem.GroupName);
                        if (groups.Count() > 1)
                        {
                            ((FacesGroupViewModel)sender).SetOldName();
                            UXMessageBox.Show(Resources.Strings.IDS_PLUGIN_FACES_CREATEGROUP_EXIST);
                        }
                        else
                        {
                            // Saves the rename, broadcasts it to all instances and rebuilds the
                            // categories so their titles follow.
                            FaceOperations.RenameFaceGroup(e.GroupItem.GroupKey, e.GroupItem.GroupName);
                            OnFacesGroupChange(new FacesGroupEventArgs(e.GroupItem, e.GroupAction));
                            this.CreateGroupCategory();
                        }
                    }
                    break;
                case FacesGroupAction.Drop:
                    {
                        // Adds the selected named persons to the target group and queues a face
                        // recount for the group's person keys.
                        this.AddPersonsToGroup(e.GroupItem.GroupKey);
                        this.UpdatePersonGroupFaceCount(e.GroupItem.GroupKey, e.GroupItem.PersonKeys);
                    }
                    break;
            }
        }

        /// <summary>
        ///     change person name in database when user change the displayed one on UI
        /// </summary>
        private void FacesPersonViewModel_PersonChanged(object sender, PersonActionEventArgs e)
        {
            if (e.Action == PersonAction.Rename)
            {
                // Saves the name first, then updates the stack faces and person view models in
                // memory to match it.
                FaceOperations.RenamePerson(e.Person.PersonKey, e.Person.PersonName);

                if (!this.StackCollection.IsNullOrEmpty())
                {
                    IEnumerable<FaceItemViewModel> faces = this.StackCollection.Where(item => item.PersonKey == e.Person.PersonKey);
                    foreach (FaceItemViewModel face in faces)
                    {
                        face.PersonName = e.Person.PersonName;
                    }
                }

                IEnumerable<FacesPersonViewModel> persons = this.facePersonList.Where(item => item.PersonKey == e.Person.PersonKey);
                foreach (var person in persons)
                {
                    person.PersonName = e.Person.PersonName;
                }

                if (persons.Any())
                {
                    // Makes bindings read FacePersonCollection again, which rebuilds it and
                    // re-sorts it by the new name.
                    this.ReportPropertyChanged("FacePersonCollection");
                }
            }
        }

        /// <summary>
        ///     when single face changed, perform some operations
        /// </summary>
        private void FaceItemViewModel_FaceChanged(object sender, FaceActionEventArgs e)
        {
            // Senders that are not FaceItemViewModel are ignored; the single face is wrapped in a
            // list for the batch helpers.
            FaceItemViewModel item = sender as FaceItemViewModel;
            if (item == null)
            {
                return;
            }

            List<FaceItemViewModel> faces = new List<FaceItemViewModel>();
            faces.Add(item);

            switch (e.Action)
            {
                case FaceAction.Removed:
                case FaceAction.Canceled:
                    RemoveFaces(faces);
                    break;
                case FaceAction.Confirmed:
                    ConfirmFaces(faces, item.PersonKey);
                    break;
                case FaceAction.Ignored:
                    // Only unnamed faces can be ignored; IgnoreUnnamedFace leaves other faces
                    // unchanged.
                    IgnoreUnnamedFace(item);
                    break;
                // Moved faces need no work here; nothing is done for Moved or unknown actions.
                case FaceAction.Moved:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Saves the current group's sorting mode if this view is active, then saves all plugin
        /// settings once on exit.
        /// </summary>
        private void App_Exit(object sender, ExitEventArgs e)
        {
            if (this.IsActive)
            {
                SaveCurrentFaceGroupSortingMode(this.ItemContext);
            }

            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Reacts only while active in stack view; the person key is read right away, and the group
        /// wrapper is told to recompute IsMarked on a later dispatcher pass.
        /// </summary>
        private void FaceItemViewModel_IsMarkedChanged(object sender, EventArgs e)
        {
            if (!this.IsActive || !this.IsFaceStackView)
            {
                return;
            }

            FaceItemViewModel item = (FaceItemViewModel)sender;
            Int64 personKey = item.Person.PersonKey;

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!this.PersonCollection.IsNullOrEmpty())
                {
                    CollectionViewGroupWrapper personWrapper = this.PersonCollection.FirstOrDefault(wrapper => wrapper.PersonKey == personKey);
                    personWrapper?.ReportPropertyChanged("IsMarked");
                }
            }));
        }

        #endregion

        #region Override

        /// <summary>
        /// Stores the new size under the same key the constructor reads.
        /// </summary>
        protected override void OnThumbnailSizeChanged(Int32 newValue)
        {
            FaceViewHelper.Instance.Settings.SetThumbnailSize("Plugin.ImageVideoFaceView", newValue);
        }

        /// <summary>
        /// Keeps only pictures whose files are not removed and wraps each one; e.g. a video, a
        /// removed picture and a live picture give one item.
        /// </summary>
        private static IList<FaceItemViewModel> GetEffectiveItems(IEnumerable<File> items)
        {
            return items.Where(file => file.MediaKind == MediaKind.Picture).Where(file => !file.IsRemoved).Select(file => new FaceItemViewModel(file)).ToList();
        }

        /// <summary>
        /// Null event data is ignored, and the base handler runs first. Modified pictures are
        /// copied into the face items at render priority on the UI thread.
        /// </summary>
        protected override void OnFilesChanged(Ellemex.Framework.MediaLibrary.MediaLibrary sender, MediaLibraryFilesChangedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            base.OnFilesChanged(sender, e);

            if (e.Modified.Any())
            {
                IList<FaceItemViewModel> modifiedItems = GetEffectiveItems(e.Modified);
                if (modifiedItems.Any())
                {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(
                                                    () =>
                                                    {
                                                        this.UpdateFacePhotoProperty(modifiedItems);
                                                    }));
                }
            }
        }

        /// <summary>
        /// Copies the new name and folder key before queuing, so the queued work does not read the
        /// event object.
        /// </summary>
        protected override void OnFolderRenamed(Ellemex.Framework.MediaLibrary.MediaLibrary mediaLibrary, FolderRenameEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            base.OnFolderRenamed(mediaLibrary, e);

            String folderName = e.NewName;
            Int64 folderKey = e.Entity.PKFolder;

            this.Dispatcher.BeginInvoke(new Action(
                                            () =>
                                            {
                                                this.UpdateFacePhotoFolderProperty(folderName, folderKey);
                                            }));
        }

        /// <summary>
        /// Routes every change of the item context to a view. Without a license it shows the
        /// license view. When returning from a group it restores the stack view, and when entering
        /// main browsing it shows stack or description. Otherwise it opens a pending person's
        /// detail view, or falls back to GoToCorrectView.
        /// </summary>
        protected override void OnItemContextChanged(Object oldValue, Object newValue)
        {
            base.OnItemContextChanged(oldValue, newValue);

            if (!FaceLicenseHelper.IsFaceRecognitionLicensed)
            {
                this.InternalSelectedPersonFromStartPage = -1;
                this.GoToFaceLicenseView();
                return;
            }

            // Remembers whether the context being left was a group; several branches below depend
            // on it.
            Boolean hasGroupFlag = oldValue is FacesGroupViewModel;
            if (newValue is FacesGroupViewModel && this.CurrentSelectedGroup != null)
            {
                if (hasGroupFlag)
                {
                    // When moving from one group to another, the outgoing selection is stored on
                    // CurrentSelectedGroup, which still refers to the old group here because
                    // GoToCorrectView replaces it later.
                    this.CurrentSelectedGroup.SetSelectedItems(this.SelectedItems.ToList());
                }
            }

            if (newValue is FaceItemViewMode)
            {
                FaceItemViewMode type = (FaceItemViewMode)newValue;

                if (type == FaceItemViewMode.FaceMainBrowsing)
                {
                    if (hasGroupFlag)
                    {
                        // return from group browsing, just simply restore to stack view; we don't need to update query
                        this.FaceItemViewMode = FaceItemViewMode.FaceStack;
                        // Coming back from a group reuses the existing stack contents without a
                        // new query.
                        ResetFaceStackView();
                        return;
                    }
                    else
                    {
                        FaceRecognitionController.Instance.TryRestartScan();

                        // Already in main browsing with no pending person: the first stack entry
                        // takes the full view choice, and later ones only check for emptiness.
                        if (CheckIsMainFaceBrowsingMode(this.FaceItemViewMode) && this.FaceThumbnailPersonKey == 0)
                        {
                            if (this.IsFaceStackView)
                            {
                                if (this.isFirstStackView)
                                {
                                    this.isFirstStackView = false;
                                    this.InternalSelectedPersonFromStartPage = -1;
                                    this.GoToCorrectView();
                                }
                                else
                                {
                                    this.GoToFaceDescriptionView();
                                }
                            }

                            return;
                        }
                    }
                }

                // Undefined mode changes nothing and leaves any pending person key in place.
                if (type == FaceItemViewMode.Undefined)
                {
                    return;
                }
            }

            //restore - only person detail view supports switching between person and top rank, so we clear it when it shouldn't be supported.
            Int64 backupSelectKey = this.FaceThumbnailPersonKey;
            // The pending person key is used up here, so it applies to only one context change.
            this.FaceThumbnailPersonKey = 0;

            // go to person face view
            if (backupSelectKey != 0)
            {
                this.previousFaceItemViewMode = this.FaceItemViewMode;
                this.FaceItemViewMode = this.IsFullPhotoView ? FaceItemViewMode.FacePhotos : FaceItemViewMode.FaceThumbnail;
                // A negative key is turned back into a person key by bitwise complement, e.g. -6
                // becomes ~(-6) = 5, while positive keys pass through unchanged.
                this.InternalSelectedPersonFromStartPage = backupSelectKey > 0 ? backupSelectKey : ~backupSelectKey;
                this.InternalBuildFaceDetailView(backupSelectKey);
                return;
            }
            else
            {
                this.previousFaceItemViewMode = FaceItemViewMode.Undefined;
                this.InternalSelectedPersonFromStartPage = -1;
                this.GoToCorrectView();
            }

            // Reached only when no person key was pending, since the person branch returns
            // earlier.
            SaveCurrentFaceGroupSortingMode(oldValue);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Mark changes are observed only while active; OnDeactivated removes the handler
            // again.
            FaceItemViewModel.IsMarkedChanged += this.FaceItemViewModel_IsMarkedChanged;
            // A cache trim still pending from an earlier deactivation is cancelled.
            this.deactivatedTimer.Stop();
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            FaceItemViewModel.IsMarkedChanged -= this.FaceItemViewModel_IsMarkedChanged;

            // Leaving while inside a group saves the group's selection and sorting mode, then
            // resets the context to main browsing.
            if (this.ItemContext is FacesGroupViewModel)
            {
                if (this.CurrentSelectedGroup != null)
                {
                    this.CurrentSelectedGroup.SetSelectedItems(this.SelectedItems.ToList());
                }

                SaveCurrentFaceGroupSortingMode(this.ItemContext);
                this.ItemContext = FaceItemViewMode.FaceMainBrowsing;
            }

            // The cache trim runs only if the view stays inactive for the whole timer interval.
            this.deactivatedTimer.Start();
        }

        private void Deactivated_Tick(object sender, EventArgs e)
        {
            // Trims the shared thumbnail cache down to the configured reserved percentage, then
            // stops, so it runs once per deactivation.
            FaceItemViewModel.CutDownThumbnailCache(Properties.Settings.Default.ReservedPercentForCutDown);
            this.deactivatedTimer.Stop();
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();
            // Hooks application exit so settings and the group sorting mode are saved.
            Application.Current.Exit += this.App_Exit;
        }

        /// <summary>
        /// Does nothing unless the context is a group view model.
        /// </summary>
        private static void SaveCurrentFaceGroupSortingMode(Object context)
        {
            FacesGroupViewModel groupViewModel = context as FacesGroupViewModel;

            groupViewModel?.SaveCurrentSortingMode();
        }

        /// <summary>
        /// After the base update, attaches each face to its person, applies the current
        /// HideOfflineFiles to every person view model, and in stack view moves key faces to the
        /// front of their groups.
        /// </summary>
        protected override void UpdateCollection(ObservableCollection<FaceItemViewModel> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            base.UpdateCollection(collection);

            this.GeneratePersons(collection.OfType<FaceItemViewModel>());

            // Applies to every person in facePersonList, including persons whose faces are not in
            // this collection.
            this.facePersonList.ForEach(person => { person.HideOfflineFiles = this.HideOfflineFiles; });

            if (this.IsFaceStackView)
            {
                this.UpdatePersonKeyFace();
            }
        }

        public override void BeginSetMarked(IEnumerable<IUIMediaItem> items, Boolean value)
        {
            // The callback re-raises IsCompleteSelectionMarked once the marks have been applied.
            Action action = new Action(() => { this.ReportPropertyChanged("IsCompleteSelectionMarked"); });

            this.BeginSetMarked(items, value, action);
        }

        protected override void OnCoreSettingsValueChanged(PropertyChangedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            base.OnCoreSettingsValueChanged(e);

            // A change of HideOfflineFiles changes the person counts, so each group's persons are
            // queried again on the library thread and applied at background priority.
            if (e.PropertyName == "HideOfflineFiles")
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(
                                                               () =>
                                                               {
                                                                   foreach (FacesGroupViewModel groupItem in this.faceGroupList)
                                                                   {
                                                                       // A local copy gives each queued library call its
                                                                       // own group reference.
                                                                       FacesGroupViewModel currentGroup = groupItem;

                                                                       this.LibraryAdapter.BeginInvoke(mediaLibrary =>
                                                                                                       {
                                                                                                           var personKeys = this.GetGroupPersons(mediaLibrary.Entities, currentGroup.GroupKey).ToArray();

                                                                                                           this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => { currentGroup.UpdatePersonCount(personKeys); }));
                                                                                                       });
                                                                   }
                                                               }));
            }
        }

        /// <summary>
        /// Returns EmptyItemsList when no group is selected, so callers never get null.
        /// </summary>
        public override IList<IUIMediaItem> GroupSelectedItems
        {
            get
            {
                if (this.CurrentSelectedGroup == null)
                {
                    return EmptyItemsList;
                }
                return this.CurrentSelectedGroup.SelectedItems;
            }
        }

        #endregion

        #region Method
        /// <summary>
        /// Shows the header. On a fresh entry into a group, it builds that group's detail view; in
        /// every other case it goes through SetViewMode.
        /// </summary>
        private void GoToCorrectView(Boolean isForceStackView = false)
        {
            this.IsHeaderVisible = true;
            this.ReportPropertyChanged("IsHeaderVisible");

            FacesGroupViewModel groupViewModel = this.ItemContext as FacesGroupViewModel;
            if (!isForceStackView && groupViewModel != null && this.previousFaceItemViewMode == FaceItemViewMode.Undefined)
            {
                this.CurrentSelectedGroup = groupViewModel;
                this.BuildGroupDetailCollectionView(groupViewModel.GroupKey, groupViewModel.GroupingMode);
            }
            else
            {
                this.SetViewMode();
            }

            this.ReportPropertyChanged("IsZoomVisible");
        }

        /// <summary>
        /// Brackets an asynchronous check with QueryStarted and QueryFinished. A face counts when
        /// FKPerson is not -1 and StateInternal is not -1. Without such faces the description view
        /// is shown; otherwise the stack view is built after a fresh entry, description or license
        /// view, or a pending forced requery runs.
        /// </summary>
        private void SetViewMode()
        {
            this.QueryStarted();

            Boolean hasNameFaces = false;
            this.LibraryAdapter.BeginInvoke(mediaLibrary =>
                                            {
                                                // Runs on the library thread; the result is read
                                                // only inside the UI callback queued right after it.
                                                hasNameFaces = mediaLibrary.Entities.Face.Any(item => item.FKPerson != -1 && item.StateInternal != -1);

                                                this.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    if (!hasNameFaces)
                                                    {
                                                        this.IsFilterVisible = false;
                                                        this.IsGroupingVisible = false;
                                                        this.IsPersonFilterVisible = false;

                                                        this.FaceItemViewMode = FaceItemViewMode.Description;
                                                        this.ReportPropertyChanged("Title");
                                                    }
                                                    else
                                                    {
                                                        if (this.previousFaceItemViewMode == FaceItemViewMode.Undefined || this.previousFaceItemViewMode == FaceItemViewMode.Description || this.previousFaceItemViewMode == FaceItemViewMode.FaceLicenseMessage)
                                                        {
                                                            this.GoToFaceStackView();
                                                        }
                                                        else if (this.IsForceUpdated)
                                                        {
                                                            // Clears IsForceUpdated here, so a device change
                                                            // triggers one forced requery through this path.
                                                            this.Dispatcher.BeginInvoke(new Action(() => { this.BeginUpdateQuery(UpdateQueryMode.Force); }));

                                                            this.IsForceUpdated = false;
                                                        }
                                                    }

                                                    if (!this.IsGroupDetailView)
                                                    {
                                                        this.CurrentSelectedGroup = null;
                                                    }

                                                    // Always reached on the UI side, which pairs it with
                                                    // QueryStarted above.
                                                    this.QueryFinished();
                                                }));
                                            });
        }

        protected override void OnQueryFinished()
        {
            base.OnQueryFinished();

            // In stack view, an empty result switches to the description view.
            if (this.IsFaceStackView)
            {
                this.GoToFaceDescriptionView();
            }
        }

        private void GoToFaceStackView()
        {
            // Clears isFirstStackView, so later entries from main browsing skip the full view
            // choice.
            this.isFirstStackView = false;
            this.BuildFaceStackCollectionView();
            this.UpdatePersonKeyFace();

            this.ReportPropertyChanged("Title");
        }

        /// <summary>
        /// An empty stack in stack view switches to Description. An empty detail view hides filter
        /// and grouping; face detail view then goes back through GoToCorrectView, while an empty
        /// group detail view stays visible.
        /// </summary>
        private void GoToFaceDescriptionView()
        {
            if (this.IsFaceStackView && this.StackCollection != null && !this.StackCollection.Any())
            {
                this.IsFilterVisible = false;
                this.IsGroupingVisible = false;
                this.IsPersonFilterVisible = false;
                this.FaceItemViewMode = FaceItemViewMode.Description;

                this.ReportPropertyChanged("Title");
            }
            else if (this.IsFaceDetailView || this.IsGroupDetailView)
            {
                if (this.DetailCollection != null && !this.DetailCollection.Any())
                {
                    this.IsFilterVisible = false;
                    this.IsGroupingVisible = false;

                    if (this.IsFaceDetailView)
                    {
                        // Clearing the previous mode makes SetViewMode rebuild the stack view.
                        this.previousFaceItemViewMode = FaceItemViewMode.Undefined;
                        this.GoToCorrectView();
                    }
                }
            }
        }

        /// <summary>
        /// Hides filter, grouping and header, and shows the license message instead of faces.
        /// </summary>
        private void GoToFaceLicenseView()
        {
            this.IsFilterVisible = false;
            this.IsGroupingVisible = false;
            this.FaceItemViewMode = FaceItemViewMode.FaceLicenseMessage;

            this.ReportPropertyChanged("Title");

            this.IsHeaderVisible = false;
            this.ReportPropertyChanged("IsHeaderVisible");
        }

        /// <summary>
        /// Public counterpart of the tail of OnItemContextChanged. It uses up the pending person
        /// key and records the current mode as previous. Called from Description after a face
        /// change, the previous mode is Description, so SetViewMode rebuilds the stack view.
        /// </summary>
        public void SwitchToCorrectView()
        {
            Int64 backupSelectKey = this.FaceThumbnailPersonKey;
            this.FaceThumbnailPersonKey = 0;

            if (FaceLicenseHelper.IsFaceRecognitionLicensed)
            {
                this.previousFaceItemViewMode = this.FaceItemViewMode;

                if (backupSelectKey != 0)
                {
                    this.FaceItemViewMode = this.IsFullPhotoView ? FaceItemViewMode.FacePhotos : FaceItemViewMode.FaceThumbnail;
                    // Same complement rule as in OnItemContextChanged: -6 selects person 5.
                    this.InternalSelectedPersonFromStartPage = backupSelectKey > 0 ? backupSelectKey : ~backupSelectKey;
                    this.InternalBuildFaceDetailView(backupSelectKey);
                    return;
                }

                this.InternalSelectedPersonFromStartPage = -1;
                this.GoToCorrectView();
            }
            else
            {
                this.InternalSelectedPersonFromStartPage = -1;
                this.GoToFaceLicenseView();
            }
        }

        public void GoToEditImageView()
        {
            // Runs the view command only when it reports it can execute.
            if (this.ViewImageCommand.CanExecute(null))
            {
                this.ViewImageCommand.Execute(null);
            }
        }

        private Boolean HasFaces
        {
            get
            {
                Boolean hasNameFaces = false;
                // Invoke blocks the caller until the library query returns; the condition is the
                // same as in SetViewMode.
                this.LibraryAdapter.Invoke(mediaLibrary => { hasNameFaces = mediaLibrary.Entities.Face.Any(item => item.FKPerson != -1 && item.StateInternal != -1); });

                return hasNameFaces;
            }
        }

        /// <summary>
        /// Drops selected items that are no longer in the detail collection and clears the
        /// selection if the detail view is empty. E.g. a selection A, B with detail items A, C
        /// becomes [A]; SetSelectedItems is called only when something was dropped.
        /// </summary>
        public void ValidateDetailSelection()
        {
            if (this.SelectedFaceItems == null || !this.SelectedFaceItems.Any())
            {
                return;
            }

            IList<IUIMediaItem> items = this.SelectedFaceItems;
            if (this.DetailCollection == null || !this.DetailCollection.Any())
            {
                this.SetSelectedItems(new IUIMediaItem[0]);

                return;
            }

            List<IUIMediaItem> newItems = new List<IUIMediaItem>();
            Boolean changed = false;
            foreach (IUIMediaItem item in items)
            {
                FaceItemViewModel faceItem = item as FaceItemViewModel;
                if (faceItem != null && this.DetailCollection.Contains(faceItem))
                {
                    newItems.Add(item);
                }
                else
                {
                    changed = true;
                }
            }

            if (changed)
            {
                this.SetSelectedItems(newItems.ToArray());
            }
        }

        /// <summary>
        /// Attaches each face to the person view model with the same PersonKey and creates one when
        /// missing, so the first face seen for a key supplies the new person's name and key-face
        /// key.
        /// </summary>
        private void GeneratePersons(IEnumerable<FaceItemViewModel> faces)
        {
            if (faces.IsNullOrEmpty())
            {
                return;
            }

            foreach (FaceItemViewModel face in faces)
            {
                if (this.facePersonList.Any(item => item.PersonKey == face.PersonKey))
                {
                    face.Person = this.facePersonList.Where(item => item.PersonKey == face.PersonKey).First();
                    face.Person.AddFace(face);
                }
                else
                {
                    FacesPersonViewModel person = new FacesPersonViewModel
                                                  {
                                                          PersonKey = face.PersonKey,
                                                          PersonName = face.PersonName,
                                                          PersonKeyFaceKey = face.PersonKeyFace,
                                                          HideOfflineFiles = this.HideOfflineFiles
                                                  };

                    face.Person = person;
                    face.Person.AddFace(face);
                    this.facePersonList.Add(person);
                }
            }
        }

        /// <summary>
        /// Notifies every person, then for each group of the stack view moves the person's key face
        /// to the front if it is not there. E.g. group [f3, f7, f9] with key face f7 becomes [f7,
        /// f3, f9], and each item is removed and appended so StackCollection holds them in that
        /// order.
        /// </summary>
        private void UpdatePersonKeyFace()
        {
            if (this.StackCollectionView == null)
            {
                return;
            }

            foreach (FacesPersonViewModel person in this.facePersonList)
            {
                person.ReportFaceChanged();
            }

            // The group count is read once before the loop; the person collection is rebuilt after
            // all groups are handled.
            Int32 groupCount = this.StackCollectionView.Groups.Count;
            for (Int32 i = 0; i < groupCount; i++)
            {
                // deal with person key face sorting
                IEnumerable<FaceItemViewModel> personItems = ((CollectionViewGroup)this.StackCollectionView.Groups[i]).Items.OfType<FaceItemViewModel>();
                List<FaceItemViewModel> groupItem = personItems.ToList();
                if (!groupItem.IsNullOrEmpty())
                {
                    FaceItemViewModel firstItem = groupItem[0];
                    Int64 keyFacekey = firstItem.Person.PersonKeyFaceKey;
                    // Only groups whose first item is not the key face are reordered; if the key
                    // face is not in the group, its order stays as is.
                    if (keyFacekey != firstItem.FaceKey)
                    {
                        FaceItemViewModel keyFaceItem = groupItem.Where(item => item.FaceKey == keyFacekey).FirstOrDefault();
                        if (keyFaceItem != null)
                        {
                            groupItem.Remove(keyFaceItem);
                            groupItem.Insert(0, keyFaceItem);
                            foreach (FaceItemViewModel item in groupItem)
                            {
                                this.StackCollection.Remove(item);
                                this.StackCollection.Add(item);
                            }
                        }
                    }
                }
            }

            this.UpdatePersonCollection();
        }

        private void RemovePersonFace(FaceItemViewModel faceItem)
        {
            if (faceItem == null)
            {
                return;
            }

            // The face is removed from its person's set and that person reports a change; faces
            // without a matching person are ignored.
            FacesPersonViewModel person = this.facePersonList.Where(item => item.PersonKey == faceItem.PersonKey).FirstOrDefault();
            if (person != null)
            {
                person.RemoveFace(faceItem);
                person.ReportFaceChanged();
            }
        }

        private void UpdatePersonFace(FaceItemViewModel faceItem)
        {
            if (faceItem == null)
            {
                return;
            }

            // Hands the face to every person view model rather than looking up its person by key.
            foreach (FacesPersonViewModel person in this.facePersonList)
            {
                person.UpdateFace(faceItem);
            }
        }
        #endregion Method

        #region Group

        /// <summary>
        /// Watches for device changes and then loads all groups on the library thread. QueryStarted
        /// is queued on the UI thread before the load is queued.
        /// </summary>
        public void LoadGroup()
        {
            this.LibraryAdapter.DeviceChanged += this.MediaLibraryAdapter_DeviceChanged;

            this.Dispatcher.BeginInvoke(new Action(() =>
                                                   {
                                                       this.QueryStarted();
                                                   }));

            this.LibraryAdapter.BeginInvoke(mediaLibrary =>
                                            {
                                                // load groups in background
                                                IQueryable<FacesGroupViewModel> fastQueryResult = GroupQuery(mediaLibrary.Entities);
                                                this.AddItemsToGroupView(fastQueryResult.GetEnumerator(), mediaLibrary.Entities);
                                            });
        }

        /// <summary>
        /// Runs on the library thread: each group's persons are queried and its count set before
        /// the whole list goes to the UI. The finally block disposes the enumerator and queues
        /// QueryFinished even if a query throws; both are queued at the same priority, so the
        /// groups are added before QueryFinished runs.
        /// </summary>
        private void AddItemsToGroupView(IEnumerator<FacesGroupViewModel> enumerator, Entities entities)
        {
            try
            {
                List<FacesGroupViewModel> cache = new List<FacesGroupViewModel>();
                while (enumerator.MoveNext())
                {
                    var personKeys = this.GetGroupPersons(entities, enumerator.Current.GroupKey).ToArray();
                    enumerator.Current.UpdatePersonCount(personKeys);
                    cache.Add(enumerator.Current);
                }

                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => { this.AddCreatedGroups(cache.GetEnumerator()); }));
            }
            finally
            {
                enumerator.Dispose();

                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => { this.QueryFinished(); }));
            }
        }

        /// <summary>
        /// Appends each group, broadcasts its addition and queues its face count; the categories
        /// are rebuilt once after all groups are in.
        /// </summary>
        private void AddCreatedGroups(IEnumerator<FacesGroupViewModel> groups)
        {
            if (groups == null)
            {
                return;
            }

            while (groups.MoveNext())
            {
                this.faceGroupList.Add(groups.Current);
                OnFacesGroupChange(new FacesGroupEventArgs(groups.Current, FacesGroupAction.Add));
                this.UpdatePersonGroupFaceCount(groups.Current.GroupKey, groups.Current.PersonKeys);
            }

            this.CreateGroupCategory();
        }

        private void CreateGroupCategory()
        {
            // Clear-and-rebuild keeps the categories in faceGroupList order, with one category per
            // group.
            this.faceGroupCollection.Clear();
            foreach (FacesGroupViewModel item in this.faceGroupList)
            {
                FacesGroupCategory groupCategory = new FacesGroupCategory(item.GroupName, item);
                this.faceGroupCollection.Add(groupCategory);
            }
        }

        /// <summary>
        /// A null argument throws. The new group starts with no persons and goes straight into
        /// faceGroupList; CreateGroupCategory is left to the caller.
        /// </summary>
        private FacesGroupViewModel GenerateEmptyGroup(FaceGroup groupData)
        {
            if (groupData == null)
            {
                throw new ArgumentNullException("groupData");
            }

            FacesGroupViewModel item = new FacesGroupViewModel(groupData.PKGroup, groupData.GroupName, groupData.FaceGroupSortingMode);

            this.faceGroupList.Add(item);

            return item;
        }

        /// <summary>
        /// Reads the group's persons on the library thread, then on the UI thread updates the
        /// group's count, refreshes its category previews and queues a face recount.
        /// </summary>
        private void UpdateGroupPersonCount(Int64 groupKey)
        {
            this.LibraryAdapter.BeginInvoke(mediaLibrary =>
                                            {
                                                var personKeys = this.GetGroupPersons(mediaLibrary.Entities, groupKey).ToArray();

                                                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                                                {
                                                    this.faceGroupList.Where(item => item.GroupKey == groupKey).First().UpdatePersonCount(personKeys);

                                                    FacesGroupCategory group = this.faceGroupCollection.Where(item => item.GroupKey == groupKey).FirstOrDefault();
                                                    group?.UpdateFacePreviews();

                                                    this.UpdatePersonGroupFaceCount(groupKey, personKeys);
                                                }));
                                            });
        }

        public Boolean RemovePersonFromCurrentGroup(Int64 personKey)
        {
            // Only positive group and person keys are acted on; any other key returns false with
            // no prompt.
            if (this.CurrentGroupKey > 0 && personKey > 0)
            {
                return this.RemovePersonFromGroup(this.CurrentGroupKey, personKey);
            }

            return false;
        }

        /// <summary>
        /// Asks for confirmation by the person's display name and returns false on No. After
        /// saving, it queues a recount. If the detail view shows this very group, the person's
        /// faces are taken out of it with one notification. Returns true once the removal is saved.
        /// </summary>
        public Boolean RemovePersonFromGroup(Int64 groupKey, Int64 personKey)
        {
            String name = this.facePersonList.Where(item => item.PersonKey == personKey).Select(item => item.DisplayPersonName).First();
            String message = String.Format(CultureInfo.CurrentCulture, Resources.Strings.IDS_PLUGIN_FACES_REMOVE_PERSON_QUESTION, name);

            if (UXMessageBox.Show(message, Resources.Strings.IDS_PLUGIN_FACES_REMOVE_PERSON, MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return false;
            }

            FaceOperations.RemoveFaceGroupPerson(groupKey, personKey);
            this.UpdateGroupPersonCount(groupKey);

            if (!this.IsGroupDetailView || this.DetailCollection == null)
            {
                return true;
            }

            if (this.currentSelectedGroup == null || this.currentSelectedGroup.GroupKey != groupKey)
            {
                return true;
            }

            List<FaceItemViewModel> faces = this.DetailCollection.Where(item => item.PersonKey == personKey).ToList();
            foreach (FaceItemViewModel face in faces)
            {
                this.DetailCollection.InternalItems.Remove(face);
            }

            this.DetailCollection.ReportCollectionChanged(new NotifyCustomCollectionChangedEventArgs(NotifyCustomCollectionChangedAction.Remove, new List<FaceItemViewModel>(), faces));
            return true;
        }

        /// <summary>
        /// Saves each person into the group one call at a time, then queries the group's person
        /// count once.
        /// </summary>
        private void AddPersonsToGroup(Int64 groupKey, IEnumerable<Int64> personKeys)
        {
            foreach (Int64 personKey in personKeys)
            {
                FaceOperations.AddFaceGroupPerson(groupKey, personKey);
            }

            this.UpdateGroupPersonCount(groupKey);
        }

        private void AddPersonsToGroup(Int64 groupKey)
        {
            // Uses the distinct person keys of the selected named faces.
            IEnumerable<Int64> personKeys = this.SelectedNamedPersonItems.Select(item => item.PersonKey).Distinct();
            this.AddPersonsToGroup(groupKey, personKeys);
        }

        /// <summary>
        /// Appends the first unused number, starting at 1, to the default name and a space: with
        /// "&lt;default&gt; 1" and "&lt;default&gt; 2" taken it returns "&lt;default&gt; 3", and
        /// with only "&lt;default&gt; 2" taken it returns "&lt;default&gt; 1".
        /// </summary>
        private static String GenerateGroupName(IEnumerable<String> existingSNames)
        {
            String defaultName = Resources.Strings.IDS_PLUGIN_FACES_CREATEGROUP_DEFAULTNAME + " ";
            Int32 index = 0;
            String newGroupName;
            do
            {
                newGroupName = defaultName + (++index).ToString(CultureInfo.CurrentCulture);
            }
            while (existingSNames.Contains(newGroupName));

            return newGroupName;
        }


        /// <summary>
        /// Lazy; results follow facePersonList order, and keys without a person view model are
        /// skipped.
        /// </summary>
        public IEnumerable<String> RetrievePersonKeyFacePath(IEnumerable<Int64> personKeys)
        {
            return this.facePersonList.Where(item => personKeys.Contains(item.PersonKey)).Select(item => item.PersonKeyFacePath);
        }

        private void CreateFaceGroup(Boolean createEmptyGroup)
        {
            // Uses the distinct person keys of the selected named faces' person view models.
            IEnumerable<Int64> personKeys = this.SelectedNamedPersonItems.Select(item => item.Person.PersonKey).Distinct();
            this.CreateFaceGroup(createEmptyGroup, personKeys);
        }

        /// <summary>
        /// Shows the dialog until it is cancelled, or until a non-empty name that no group uses is
        /// accepted. The suggested name is recomputed from the library on every pass, and the
        /// duplicate check is exact and case-sensitive against faceGroupList. On success it saves
        /// the group and its persons, registers it, rebuilds categories and selects the new sidebar
        /// item by name.
        /// </summary>
        private void CreateFaceGroup(Boolean createEmptyGroup, IEnumerable<Int64> personKeys)
        {
            Boolean value = true;
            while (value)
            {
                var existingSNames = this.LibraryAdapter.Invoke(mediaLibrary => mediaLibrary.Entities.FaceGroup.Where(item => item.GroupName.StartsWith(Resources.Strings.IDS_PLUGIN_FACES_CREATEGROUP_DEFAULTNAME)).Select(item => item.GroupName).ToArray());
                String groupName = GenerateGroupName(existingSNames); // a suggested unique group name

                CreateGroupDialog dialog = new CreateGroupDialog
                                           {
                                                   Owner = Application.Current.FindActiveWindow(),
                                                   GroupName = groupName
                                           };

                dialog.ShowDialog();
                if (dialog.Result == MessageBoxResult.OK)
                {
                    if (String.IsNullOrEmpty(dialog.GroupName))
                    {
                        continue;
                    }

                    // check if group existed
                    IEnumerable<FacesGroupViewModel> groups = this.faceGroupList.Where(item => item.GroupName == dialog.GroupName);
                    if (groups.Any())
                    {
                        UXMessageBox.Show(Resources.Strings.IDS_PLUGIN_FACES_CREATEGROUP_EXIST);
                        continue;
                    }

                    // create group
                    FaceGroup groupData = FaceOperations.AddFaceGroup(dialog.GroupName);
                    // An empty group, or an empty person set, creates the group without members.
                    if (!createEmptyGroup && !personKeys.IsNullOrEmpty())
                    {
                        foreach (Int64 personKey in personKeys)
                        {
                            FaceOperations.AddFaceGroupPerson(groupData.PKGroup, personKey);
                        }
                    }

                    // GenerateEmptyGroup registers the view model before the Add broadcast is
                    // raised.
                    OnFacesGroupChange(new FacesGroupEventArgs(this.GenerateEmptyGroup(groupData), FacesGroupAction.Add));

                    if (!createEmptyGroup)
                    {
                        this.UpdateGroupPersonCount(groupData.PKGroup);
                    }

                    this.CreateGroupCategory();

                    // The sidebar category comes from the composition container, and the new
                    // group's item is found by comparing names.
                    FacesSidebarCategory groups1 = CompositionHelper.Default.Container.GetExportedValue<FacesSidebarCategory>();
                    FacesGroupSidebarItem sidebarItem = groups1.Items.OfType<FacesGroupSidebarItem>().FirstOrDefault(item =>
                                                                                                                     {
                                                                                                                         FacesGroupViewModel viewModel = item.ItemContext as FacesGroupViewModel;

                                                                                                                         if (viewModel != null && viewModel.GroupName == dialog.GroupName)
                                                                                                                         {
                                                                                                                             return true;
                                                                                                                         }
                                                                                                                         return false;
                                                                                                                     });
                    sidebarItem.IsSelected = true;
                }

                // Reached only after a pass that did not continue, so a cancel or a finished
                // creation ends the loop.
                value = false;
            }
        }

        /// <summary>
        /// Merges the person keys into the pending entry for this group, removing duplicates; e.g.
        /// a pending {5: [1, 2]} plus (5, [2, 3]) gives {5: [1, 2, 3]}. A new entry stores a list
        /// copy. The debounce timer is then restarted.
        /// </summary>
        private void UpdatePersonGroupFaceCount(Int64 groupKey, IEnumerable<Int64> personKeys)
        {
            // cache
            if (this.changedGroupPersons.Any(item => item.Key == groupKey))
            {
                this.changedGroupPersons[groupKey] = this.changedGroupPersons[groupKey].Concat(personKeys).Distinct().ToList();
            }
            else
            {
                this.changedGroupPersons.Add(groupKey, personKeys.ToList());
            }

            // use timer to avoid updating too frequently
            faceCountUpdateTimer.Restart();
        }

        /// <summary>
        /// Stops the timer and returns if nothing is pending. Otherwise it hands a list snapshot of
        /// the pending pairs to a pool thread, which queues one UI update per group, and starts a
        /// fresh dictionary so later calls never touch the snapshot.
        /// </summary>
        private void faceCountUpdateTimer_Tick(object sender, EventArgs e)
        {
            if (this.faceCountUpdateTimer != null)
            {
                this.faceCountUpdateTimer.Stop();
            }

            if (this.changedGroupPersons.IsNullOrEmpty())
            {
                return;
            }

            CustomThreadPool.QueueUserWorkItem(
                                               delegate (object groupPersons)
                                               {
                                                   foreach (var pair in groupPersons as System.Collections.Generic.List<KeyValuePair<Int64, IEnumerable<Int64>>>)
                                                   {
                                                       this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => this.UpdateItemCountInGroup(pair.Key, pair.Value)));
                                                   }
                                               },
                                               this.changedGroupPersons.ToList());
            this.changedGroupPersons = new Dictionary<Int64, IEnumerable<Int64>>();
        }

        /// <summary>
        /// Finds which given persons are in any group and snapshots the groups. On the library
        /// thread, if none are grouped and the key is a real group, it counts the given persons'
        /// confirmed faces for that group. Otherwise it recounts every group holding an affected
        /// person across all of its persons. E.g. group 7 with persons [1, 2] and a change for
        /// person 2 under -1 means group 7 is recounted over persons 1 and 2.
        /// </summary>
        private void UpdateItemCountInGroup(Int64 groupKey, IEnumerable<Int64> personKeys)
        {
            // group persons
            List<Int64> groupPersonKeys = this.faceGroupList.SelectMany(g => g.PersonKeys).Distinct().Where(key => personKeys.Contains(key)).ToList();
            List<FacesGroupViewModel> groupSnapshot = this.faceGroupList.ToList();

            this.LibraryAdapter.BeginInvoke(mediaLibrary =>
                                            {
                                                if (!groupPersonKeys.Any() && groupKey > -1)
                                                {
                                                    FacesGroupViewModel personGroup = groupSnapshot.Where(item => item.GroupKey == groupKey).FirstOrDefault();
                                                    if (personGroup == null)
                                                    {
                                                        return;
                                                    }

                                                    // Counts only faces whose stored state is Confirmed,
                                                    // over the given persons rather than the group's own
                                                    // list.
                                                    Int32 faceCount = mediaLibrary.Entities.Face.Count(face => personKeys.Contains(face.FKPerson) && face.StateInternal == (Int32)FaceState.Confirmed);

                                                    this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => { personGroup.FacesCount = faceCount; }));
                                                }
                                                else
                                                {
                                                    var dic = new Dictionary<Int64, Int32>();

                                                    List<FacesGroupViewModel> groups = groupSnapshot.ToList();
                                                    foreach (FacesGroupViewModel group in groups)
                                                    {
                                                        if (groupPersonKeys.Any(personKey => group.PersonKeys.Contains(personKey)))
                                                        {
                                                            Int32 value = mediaLibrary.Entities.Face.Count(face => group.PersonKeys.Contains(face.FKPerson) && face.StateInternal == (Int32)FaceState.Confirmed);
                                                            dic.Add(group.GroupKey, value);
                                                        }
                                                    }

                                                    this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                                                    {
                                                        if (!dic.Any())
                                                        {
                                                            return;
                                                        }

                                                        // Counts are written only to groups still in
                                                        // faceGroupList when the callback runs.
                                                        var groups1 = this.faceGroupList.Where(g => dic.Keys.Contains(g.GroupKey));
                                                        foreach (FacesGroupViewModel group in groups1)
                                                        {
                                                            group.FacesCount = dic[group.GroupKey];
                                                        }
                                                    }));
                                                }
                                            });
        }
        #endregion Group


        #region Command

        /// <summary>
        /// Matches by FileKey, so every face of a modified photo gets the new file data, in both
        /// the stack and the detail collection, and its person is refreshed.
        /// </summary>
        private void UpdateFacePhotoProperty(IList<FaceItemViewModel> faceItems)
        {
            if (faceItems == null)
            {
                return;
            }

            foreach (FaceItemViewModel faceItem in faceItems)
            {
                if (this.StackCollection != null)
                {
                    IEnumerable<FaceItemViewModel> stackItems = this.StackCollection.Where(item => item.FileKey == faceItem.FileKey);
                    foreach (FaceItemViewModel oldFace in stackItems)
                    {
                        oldFace.UpdateFromFaceItemViewModel(faceItem);
                        this.UpdatePersonFace(oldFace);
                    }
                }

                if (this.DetailCollection != null)
                {
                    IEnumerable<FaceItemViewModel> detailItems = this.DetailCollection.Where(item => item.FileKey == faceItem.FileKey);
                    foreach (FaceItemViewModel oldFace in detailItems)
                    {
                        oldFace.UpdateFromFaceItemViewModel(faceItem);
                        this.UpdatePersonFace(oldFace);
                    }
                }
            }
        }

        private void UpdateFacePhotoFolderProperty(String newName, Int64 folderKey)
        {
            // An empty new name is ignored; otherwise every face in the folder gets the new folder
            // name.
            if (!String.IsNullOrEmpty(newName))
            {
                if (this.StackCollection != null)
                {
                    IEnumerable<FaceItemViewModel> stackItems = this.StackCollection.Where(item => item.FolderKey == folderKey);
                    foreach (FaceItemViewModel oldFace in stackItems)
                    {
                        oldFace.RawFolderName = newName;
                        this.UpdatePersonFace(oldFace);
                    }
                }

                if (this.DetailCollection != null)
                {
                    IEnumerable<FaceItemViewModel> detailItems = this.DetailCollection.Where(item => item.FolderKey == folderKey);
                    foreach (FaceItemViewModel oldFace in detailItems)
                    {
                        oldFace.RawFolderName = newName;
                        this.UpdatePersonFace(oldFace);
                    }
                }
            }
        }

        /// <summary>
        /// Removes each changed face from stack and detail and collects face keys to query again. A
        /// face whose new person already appears in the visible collection is always requeried;
        /// otherwise only when it now has a person other than -1. Faces not shown but with a person
        /// are also requeried. Counts are notified for the persons the faces left.
        /// </summary>
        private void UpdateFaces(IEnumerable<FaceChangedMetadata> facesMetadata)
        {
            if (facesMetadata.IsNullOrEmpty())
            {
                Trace.TraceWarning("No face for Update!");
                return;
            }

            var changedPersons = new List<Int64>();
            var changedList = new List<FaceItemViewModel>();

            if (this.StackCollection != null)
            {
                foreach (FaceChangedMetadata face in facesMetadata)
                {
                    FaceItemViewModel oldFace = this.StackCollection.Where(item => item.FaceKey == face.FaceKey).FirstOrDefault();
                    if (oldFace != null)
                    {
                        // Checks whether the face's new person already has a face in the stack.
                        FaceItemViewModel keyFace = StackCollection.Where(item => item.PersonKey == face.PersonKey).FirstOrDefault();
                        if (keyFace != null)
                        {
                            this.RemoveFromStackCollection(oldFace);
                            this.RemovePersonFace(oldFace);
                            changedList.Add(oldFace);

                            // The list named changedPersons holds face keys, which
                            // GenerateFaceItems queries again.
                            changedPersons.Add(face.FaceKey);
                        }
                        else
                        {
                            this.RemoveFromStackCollection(oldFace);
                            this.RemovePersonFace(oldFace);
                            changedList.Add(oldFace);

                            if (face.PersonKey != -1)
                            {
                                changedPersons.Add(face.FaceKey);
                            }
                        }
                    }
                    else if (face.PersonKey != -1)
                    {
                        changedPersons.Add(face.FaceKey);
                    }
                }
            }

            if (this.IsFaceDetailView || this.IsGroupDetailView)
            {
                if (this.DetailCollection != null)
                {
                    var changedDetailItems = new List<FaceItemViewModel>();
                    foreach (FaceChangedMetadata face in facesMetadata)
                    {
                        FaceItemViewModel oldFace = this.DetailCollection.Where(item => item.FaceKey == face.FaceKey).FirstOrDefault();
                        if (oldFace != null)
                        {
                            FaceItemViewModel keyFace = this.DetailCollection.Where(item => item.PersonKey == face.PersonKey).FirstOrDefault();
                            // Listeners hear of each face before it is removed from InternalItems.
                            this.ReportDetailCollectionItemRemoving(new DetailCollectionItemRemovingEventArgs
                                                                            { RemovingItem = oldFace });
                            this.DetailCollection.InternalItems.Remove(oldFace);
                            this.RemovePersonFace(oldFace);
                            changedList.Add(oldFace);
                            changedDetailItems.Add(oldFace);

                            if (keyFace != null || face.PersonKey != -1)
                            {
                                changedPersons.Add(face.FaceKey);
                            }
                        }
                        else if (face.PersonKey != -1)
                        {
                            changedPersons.Add(face.FaceKey);
                        }
                    }

                    if (changedDetailItems.Any())
                    {
                        this.DetailCollection.ReportCollectionChanged(new NotifyCustomCollectionChangedEventArgs(NotifyCustomCollectionChangedAction.Remove, new List<FaceItemViewModel>(), changedDetailItems));
                    }
                }
            }

            // The removed items still carry their old person keys, since the metadata was not
            // applied to them, so this notifies the persons they left.
            this.OnPersonFacesCountChanged(changedList.Select(face => face.PersonKey).Distinct().ToList());

            // regenerate all new affected faces
            changedPersons = changedPersons.Distinct().OrderBy(item => item).ToList();

            if (changedPersons.Any())
            {
                this.GenerateFaceItems(changedPersons);
            }
        }

        /// <summary>
        /// Queries faces in batches of 200 on the library thread. Each batch is added on the UI
        /// thread, and the next batch is then queued from there. E.g. 450 keys run as 200, 200 and
        /// 50; exactly 200 keys pass an empty rest, which IsNullOrEmpty stops.
        /// </summary>
        private void GenerateFaceItems(IEnumerable<Int64> faces)
        {
            this.LibraryAdapter.BeginInvoke(mediaLibrary =>
                                            {
                                                IEnumerable<Int64> toProcessItems = faces.Take(200);
                                                IEnumerable<Int64> toBeProcessItems = toProcessItems.Count() == 200 ? faces.Skip(200) : null;

                                                IQueryable<FaceItemViewModel> newItems = FacesQuery(mediaLibrary.Entities, toProcessItems);
                                                var observableCollection = new ObservableCollection<FaceItemViewModel>();
                                                foreach (FaceItemViewModel newItem in newItems)
                                                {
                                                    // Items created while a photo mode is current are
                                                    // flagged for photo view.
                                                    if (this.FaceItemViewMode == FaceItemViewMode.FacePhotos || this.FaceItemViewMode == FaceItemViewMode.FacesGroupPhoto)
                                                    {
                                                        newItem.IsPhotoView = true;
                                                    }

                                                    observableCollection.Add(newItem);
                                                }

                                                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action<IEnumerable<Int64>>(
                                                                            toProcessItems1 =>
                                                                            {
                                                                                // Persons first, so every new face has its Person
                                                                                // set before it enters the stack or the detail view.
                                                                                this.GeneratePersons(observableCollection);
                                                                                this.AddFaceToCollection(observableCollection);
                                                                                this.AddFaceToDetailCollection(observableCollection);

                                                                                if (!toProcessItems1.IsNullOrEmpty())
                                                                                {
                                                                                    this.GenerateFaceItems(toProcessItems1);
                                                                                }
                                                                            }), toBeProcessItems);
                                            });
        }

        /// <summary>
        /// Adds faces not already in the stack by FaceKey. An unnamed face with no match is
        /// computed as unmatched; one with a match in the stack is computed from it, and one whose
        /// match is absent is added unchanged. Counts and key-face order are refreshed once if
        /// anything was added.
        /// </summary>
        private void AddFaceToCollection(IList<FaceItemViewModel> faces)
        {
            if (this.StackCollection == null || faces.IsNullOrEmpty())
            {
                return;
            }

            Boolean countChanged = false;
            List<Int64> changedPersons = new List<Int64>();

            foreach (FaceItemViewModel face in faces)
            {
                if (!this.StackCollection.Any(item => item.FaceKey == face.FaceKey))
                {
                    if (!changedPersons.Any(key => key == face.PersonKey))
                    {
                        changedPersons.Add(face.PersonKey);
                    }

                    // For unnamed faces, we have try to find its match face and thumbnail
                    if (face.FaceKind == FaceState.Unnamed)
                    {
                        if (face.MatchedFaceKey == -1)
                        {
                            face.CalculateUnnamedFaceState(true);
                        }
                        else
                        {
                            FaceItemViewModel matchedFace = this.StackCollection.Where(item => item.FaceKey == face.MatchedFaceKey).FirstOrDefault();
                            if (matchedFace != null)
                            {
                                face.CalculateUnnamedFaceState(false, matchedFace);
                            }
                        }
                    }

                    this.StackCollection.Add(face);
                    countChanged = true;
                }
            }

            if (countChanged)
            {
                this.OnPersonFacesCountChanged(changedPersons);

                this.UpdatePersonKeyFace();
            }
        }

        /// <summary>
        /// Collects the matching stack items first, so the removals do not disturb the search; each
        /// one is then removed from the stack and from its person, followed by one count
        /// notification and a key-face reorder.
        /// </summary>
        private void RemoveFaceFromCollection(List<Int64> faceKeys)
        {
            if (this.StackCollection == null || faceKeys.IsNullOrEmpty())
            {
                return;
            }

            var removedStackItems = this.StackCollection.Where(item => faceKeys.Contains(item.FaceKey)).ToList();

            foreach (FaceItemViewModel face in removedStackItems)
            {
                FaceItemViewModel item = this.StackCollection.Where(i => i.FaceKey == face.FaceKey).FirstOrDefault();
                this.RemoveFromStackCollection(item);
                this.RemovePersonFace(face);
            }

            this.OnPersonFacesCountChanged(removedStackItems.Select(face => face.PersonKey).Distinct().ToList());

            this.UpdatePersonKeyFace();
        }

        /// <summary>
        /// Raises ItemCount, Confirmed and Suggested on the group wrapper of each affected person;
        /// without a person collection it does nothing.
        /// </summary>
        private void OnPersonFacesCountChanged(IEnumerable<Int64> personKeys)
        {
            IList<CollectionViewGroupWrapper> personCollection = this.PersonCollection;
            if (personCollection != null)
            {
                IEnumerable<CollectionViewGroupWrapper> directoryPersons = personCollection.Where(person => personKeys.Contains(person.PersonKey));
                foreach (CollectionViewGroupWrapper person in directoryPersons)
                {
                    person.ReportPropertyChanged("ItemCount", "Confirmed", "Suggested");
                }
            }
        }

        /// <summary>
        /// Chooses which persons belong in the detail view. In group detail view these are the
        /// group's persons. A positive start-page person in thumbnail or photo mode selects just
        /// that person. Otherwise the selected groups' persons are used. Group view adds only
        /// confirmed faces; single-person mode first computes unnamed faces from their match. Faces
        /// already present are skipped.
        /// </summary>
        private void AddFaceToDetailCollection(IList<FaceItemViewModel> faces)
        {
            if (this.DetailCollection == null || faces.IsNullOrEmpty())
            {
                return;
            }

            IEnumerable<Int64> personKeys = null;
            Boolean singlePersonMode = false;
            if (this.IsGroupDetailView)
            {
                this.InternalSelectedPersonFromStartPage = -1;

                if (this.CurrentSelectedGroup != null)
                {
                    personKeys = this.CurrentSelectedGroup.PersonKeys;
                }
            }
            else if (this.InternalSelectedPersonFromStartPage > 0)
            {
                if (this.FaceItemViewMode == FaceItemViewMode.FaceThumbnail || this.FaceItemViewMode == FaceItemViewMode.FacePhotos)
                {
                    personKeys = new List<Int64> { this.InternalSelectedPersonFromStartPage };
                    singlePersonMode = true;
                }
                else
                {
                    // In any other mode the start-page person is cleared, and with no person set
                    // this call then adds nothing.
                    this.InternalSelectedPersonFromStartPage = -1;
                }
            }
            else if (this.SelectedGroups != null)
            {
                personKeys = this.SelectedGroups.Select(item => item.PersonKey).Distinct();
            }

            if (personKeys == null)
            {
                return;
            }

            foreach (FaceItemViewModel face in faces)
            {
                if (personKeys.Contains(face.PersonKey))
                {
                    if (!this.DetailCollection.Any(item => item.FaceKey == face.FaceKey))
                    {
                        // New faces follow the current face-only or full-photo toggle.
                        face.IsPhotoView = this.IsFullPhotoView;
                        if (this.IsGroupDetailView)
                        {
                            if (face.FaceKind == FaceState.Confirmed)
                            {
                                this.DetailCollection.Add(face);
                            }
                        }
                        else
                        {
                            if (face.FaceKind == FaceState.Unnamed && singlePersonMode)
                            {
                                FaceItemViewModel faceItem = this.DetailCollection.Where(item => item.FaceKey == face.MatchedFaceKey).FirstOrDefault();
                                if (faceItem != null)
                                {
                                    face.CalculateUnnamedFaceState(false, faceItem);
                                }
                            }

                            this.DetailCollection.Add(face);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes matching faces straight from InternalItems and reports them in one Remove
        /// notification; no match means no notification.
        /// </summary>
        private void RemoveFaceFromDetailCollection(IList<Int64> faceKeys)
        {
            if (this.DetailCollection == null || faceKeys.IsNullOrEmpty())
            {
                return;
            }

            List<FaceItemViewModel> removedDetailItems = this.DetailCollection.Where(item => faceKeys.Contains(item.FaceKey)).ToList();

            if (removedDetailItems.Any())
            {
                foreach (FaceItemViewModel face in removedDetailItems)
                {
                    this.DetailCollection.InternalItems.Remove(face);
                }

                this.DetailCollection.ReportCollectionChanged(new NotifyCustomCollectionChangedEventArgs(NotifyCustomCollectionChangedAction.Remove, new List<FaceItemViewModel>(), removedDetailItems));
            }
        }
        #endregion

        #region Face Command

        /// <summary>
        /// Detaches each face from its person through FaceOperations, one call per face; null input
        /// does nothing.
        /// </summary>
        private static void RemoveFaces(IEnumerable<FaceItemViewModel> faceItems)
        {
            if (faceItems == null)
            {
                return;
            }

            foreach (FaceItemViewModel item in faceItems)
            {
                FaceOperations.RemoveFaceFromPerson(item.FaceKey);
            }
        }

        /// <summary>
        /// Faces that are not unnamed are left alone.
        /// </summary>
        private static void IgnoreUnnamedFace(FaceItemViewModel faceItem)
        {
            if (faceItem.FaceKind != FaceState.Unnamed)
            {
                return;
            }

            FaceOperations.IgnoreFace(faceItem.FaceKey);
        }

        /// <summary>
        /// Static and rebuilt on every read; if no app store is exported, executing it does
        /// nothing.
        /// </summary>
        public static ICommand OpenLicenseSetupCommand
        {
            get
            {
                return new GenericCommand
                       {
                               ExecuteCallback = e =>
                                                 {
                                                     IAppStore appStore = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppStore>();
                                                     appStore?.NavigateTo(WebLinkId.License, -1, String.Empty, StoreLinkType.RegisterDialog);
                                                 }
                       };
            }
        }

        /// <summary>
        /// Enabled only in face detail view; it rebuilds the stack view and then checks whether it
        /// is empty.
        /// </summary>
        public override ICommand OverviewCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e => this.IsFaceDetailView,
                               ExecuteCallback = e =>
                                                 {
                                                     this.GoToFaceStackView();
                                                     this.GoToFaceDescriptionView();
                                                 }
                       };
            }
        }

        /// <summary>
        /// Available in face detail view, or in group detail view with faces; sets full-photo view
        /// off.
        /// </summary>
        public ICommand ToggleFaceOnlyCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e => this.IsFaceDetailView || (this.IsGroupDetailView && !this.DetailCollection.IsNullOrEmpty()),
                               ExecuteCallback = e => { this.IsFullPhotoView = false; }
                       };
            }
        }

        /// <summary>
        /// Same availability as ToggleFaceOnlyCommand; sets full-photo view on.
        /// </summary>
        public ICommand ToggleFullPhotoCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e => this.IsFaceDetailView || (this.IsGroupDetailView && !this.DetailCollection.IsNullOrEmpty()),
                               ExecuteCallback = e => { this.IsFullPhotoView = true; }
                       };
            }
        }

        /// <summary>
        /// True when all selected faces share the first face's person key, e.g. faces of persons 4,
        /// 4, 4 give true and 4, 9 give false; an empty selection gives false.
        /// </summary>
        [PropertyDependency("SelectedFaceItems")]
        public Boolean IsSingleGroupSelection
        {
            get
            {
                if (this.SelectedFaceItems.IsNullOrEmpty())
                {
                    return false;
                }

                FaceItemViewModel firstItem = (FaceItemViewModel)this.SelectedFaceItems.First();
                return this.SelectedFaceItems.All(item => ((FaceItemViewModel)item).PersonKey == firstItem.PersonKey);
            }
        }

        /// <summary>
        /// Requires a selection and at least one selected named person item.
        /// </summary>
        [PropertyDependency("SelectedFaceItems")]
        public Boolean IsThereNamedFaceSelected
        {
            get
            {
                return this.SelectedFaceItems != null && this.SelectedNamedPersonItems.Any();
            }
        }

        /// <summary>
        /// Only Suggested counts as unconfirmed; unnamed faces do not.
        /// </summary>
        [PropertyDependency("SelectedFaceItems")]
        public Boolean IsAnyUnconfirmedSelection
        {
            get
            {
                if (this.SelectedFaceItems != null)
                {
                    return this.SelectedFaceItems.OfType<FaceItemViewModel>().Any(item => item.FaceKind == FaceState.Suggested);
                }

                return false;
            }
        }

        [PropertyDependency("SelectedFaceItems")]
        public Boolean IsAnyConfirmedSelection
        {
            get
            {
                if (this.SelectedFaceItems != null)
                {
                    return this.SelectedFaceItems.OfType<FaceItemViewModel>().Any(item => item.FaceKind == FaceState.Confirmed);
                }

                return false;
            }
        }

        /// <summary>
        /// True only when the selection holds both confirmed and suggested faces.
        /// </summary>
        [PropertyDependency("IsAnyConfirmedSelection", "IsAnyUnconfirmedSelection")]
        public Boolean IsMixedSelection
        {
            get
            {
                return this.IsAnyConfirmedSelection && this.IsAnyUnconfirmedSelection;
            }
        }

        /// <summary>
        /// Opens the detail view from the stack, only when all selected faces belong to one person.
        /// </summary>
        public ICommand SwitchToFaceDetailViewCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e => this.IsFaceStackView && this.IsSingleGroupSelection,
                               ExecuteCallback = e => this.BuildFaceDetailView()
                       };
            }
        }

        /// <summary>
        /// Needs a license and a selected named person; creates a group holding those persons.
        /// </summary>
        public ICommand CreateFaceGroupCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e => FaceLicenseHelper.IsFaceRecognitionLicensed && this.SelectedNamedPersonItems.Any(),
                               ExecuteCallback = e => this.CreateFaceGroup(false)
                       };
            }
        }

        /// <summary>
        /// If another content view is active, it creates an empty group. In face detail view the
        /// group gets the shown persons. Otherwise the group is built from the selection, or left
        /// empty in group detail view.
        /// </summary>
        public ICommand CreateNewGroupCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e => FaceLicenseHelper.IsFaceRecognitionLicensed,
                               ExecuteCallback = e =>
                                                 {
                                                     if (this.MainView.CurrentContentViewModel != null && this.MainView.CurrentContentViewModel != this)
                                                     {
                                                         // not active, create an empty group
                                                         this.CreateEmptyFaceGroupCommand.Execute(null);
                                                     }
                                                     else if (this.IsFaceDetailView)
                                                     {
                                                         if (this.DetailCollection == null)
                                                         {
                                                             return;
                                                         }

                                                         // Every distinct person key of the shown faces goes
                                                         // into the new group.
                                                         this.CreateFaceGroup(false, this.DetailCollection.Select(item => item.PersonKey).Distinct());
                                                     }
                                                     else
                                                     {
                                                         this.CreateFaceGroup(this.IsGroupDetailView); // in group detail view, it will create an empty group
                                                     }
                                                 }
                       };
            }
        }

        public ICommand CreateEmptyFaceGroupCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e => FaceLicenseHelper.IsFaceRecognitionLicensed,
                               ExecuteCallback = e => this.CreateFaceGroup(true)
                       };
            }
        }

        /// <summary>
        /// Group view models passed as parameter are deleted after confirmation: saved, broadcast,
        /// dropped from the list, and the categories rebuilt. Other parameters are ignored.
        /// </summary>
        public ICommand DeleteFaceGroupCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = parameter => { return FaceLicenseHelper.IsFaceRecognitionLicensed; },
                               ExecuteCallback = parameter =>
                                                 {
                                                     FacesGroupViewModel group = parameter as FacesGroupViewModel;
                                                     if (group != null)
                                                     {
                                                         String message = String.Format(CultureInfo.CurrentCulture, Resources.Strings.IDS_PLUGIN_FACES_DELETE_GROUP_QUESTION, group.GroupName);

                                                         if (UXMessageBox.Show(message, Resources.Strings.IDS_PLUGIN_FACES_DELETE_GROUP, MessageBoxButton.YesNo) == MessageBoxResult.No)
                                                         {
                                                             return;
                                                         }

                                                         FaceOperations.DeleteGroup(group.GroupKey);
                                                         OnFacesGroupChange(new FacesGroupEventArgs(group, FacesGroupAction.Remove));
                                                         this.faceGroupList.Remove(group);
                                                         this.CreateGroupCategory();
                                                     }
                                                 }
                       };
            }
        }

        /// <summary>
        /// Only switches a known group into name editing; the rename is saved when the group raises
        /// its Rename change.
        /// </summary>
        public ICommand RenameFaceGroupCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = parameter => { return true; },
                               ExecuteCallback = parameter =>
                                                 {
                                                     FacesGroupViewModel group = parameter as FacesGroupViewModel;
                                                     if (this.faceGroupList.Contains(group))
                                                     {
                                                         if (group != null) group.IsEditingName = true;
                                                     }
                                                 }
                       };
            }
        }

        public ICommand RemoveGroupPersonCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e =>
                                                    {
                                                        if (this.IsGroupDetailView && this.DetailCollection.IsNullOrEmpty())
                                                        {
                                                            return false;
                                                        }

                                                        return true;
                                                    },
                               ExecuteCallback = e =>
                                                 {
                                                 }
                       };
            }
        }

        /// <summary>
        /// Enabled when one person group is selected, or two or more in stack view, and there are
        /// selected faces or detail items. Two or more groups are merged under one name, and a
        /// single person gets inline name editing.
        /// </summary>
        public ICommand RenamePersonCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e =>
                                                    {
                                                        if (!this.SelectedGroups.IsNullOrEmpty())
                                                        {
                                                            if ((this.IsFaceStackView && this.SelectedGroups.Count >= 2) || this.SelectedGroups.Count == 1)
                                                            {
                                                                if (!this.SelectedFaceItems.IsNullOrEmpty() || !this.DetailCollection.IsNullOrEmpty())
                                                                {
                                                                    return true;
                                                                }
                                                            }
                                                        }
                                                        return false;
                                                    },
                               ExecuteCallback = e =>
                                                 {
                                                     if (this.IsFaceStackView && this.SelectedGroups.Count >= 2)
                                                     {
                                                         RenamePersonDialog renamePersonDialog = new RenamePersonDialog { Owner = Application.Current.FindActiveWindow() };
                                                         renamePersonDialog.ShowDialog();
                                                         if (renamePersonDialog.Result == MessageBoxResult.OK)
                                                         {
                                                             List<Int64> personKeys = this.SelectedGroups.Select(grouping => grouping.PersonKey).Distinct().ToList();
                                                             String newPersonName = renamePersonDialog.PersonName;
                                                             Int64 personKey = -1;
                                                             // The target key is a person already named exactly
                                                             // so, else the lowest-keyed named person among the
                                                             // selection, else the first selected key. E.g. named
                                                             // 12 and unnamed 30 with a new name give 12.
                                                             FacesPersonViewModel person = this.facePersonList.FirstOrDefault(item => item.PersonName == newPersonName);
                                                             if (person == null)
                                                             {
                                                                 person = this.facePersonList.Where(item => item.PersonKind == FacePersonGroupingKind.NamedPerson).OrderBy(item => item.PersonKey).FirstOrDefault(item => personKeys.Contains(item.PersonKey));
                                                                 if (person == null)
                                                                 {
                                                                     personKey = personKeys.First();
                                                                 }
                                                                 else
                                                                 {
                                                                     personKey = person.PersonKey;
                                                                 }
                                                             }
                                                             else
                                                             {
                                                                 personKey = person.PersonKey;
                                                             }

                                                             // Saves the rename for all selected persons at once,
                                                             // then updates the target person's faces, wrapper
                                                             // and view models in memory.
                                                             FaceOperations.RenamePersons(personKeys, newPersonName, personKey);

                                                             if (!this.StackCollection.IsNullOrEmpty())
                                                             {
                                                                 IEnumerable<FaceItemViewModel> faceGroupItems = this.StackCollection.Where(item => item.PersonKey == personKey);
                                                                 foreach (FaceItemViewModel item in faceGroupItems)
                                                                 {
                                                                     item.PersonName = renamePersonDialog.PersonName;
                                                                     item.Person.SetPersonName(renamePersonDialog.PersonName);
                                                                 }
                                                                 CollectionViewGroupWrapper personWrapper = this.PersonCollection.FirstOrDefault(item => item.PersonKey == personKey);
                                                                 personWrapper?.ReportPropertyChanged("PersonName");
                                                             }

                                                             IEnumerable<FacesPersonViewModel> persons = this.facePersonList.Where(item => item.PersonKey == personKey);
                                                             if (persons.Any())
                                                             {
                                                                 foreach (var item in persons)
                                                                 {
                                                                     item.PersonName = renamePersonDialog.PersonName;
                                                                 }

                                                                 this.ReportPropertyChanged("FacePersonCollection");
                                                             }
                                                         }
                                                     }
                                                     else
                                                     {
                                                         // Falls back to the first detail face in face detail
                                                         // view; with neither, nothing happens.
                                                         FaceItemViewModel faceItem = this.SelectedFaceItems.OfType<FaceItemViewModel>().FirstOrDefault();
                                                         if (faceItem == null)
                                                         {
                                                             if (this.IsFaceDetailView && this.DetailCollection != null)
                                                             {
                                                                 faceItem = this.DetailCollection.FirstOrDefault();
                                                             }

                                                             if (faceItem == null)
                                                             {
                                                                 return;
                                                             }
                                                         }

                                                         this.RenamingPerson?.Invoke(this, null);

                                                         // After RenamingPerson is raised, a pool thread
                                                         // waits 500 ms and then queues the start of inline
                                                         // name editing on the UI thread.
                                                         CustomThreadPool.QueueUserWorkItem(new Action(delegate
                                                                                            {
                                                                                                Thread.Sleep(500);
                                                                                                this.Dispatcher.BeginInvoke(new Action(() => { faceItem.Person.StartEditPersonName(); }));
                                                                                            }));
                                                     }
                                                 }
                       };
            }
        }

        public ICommand RemovePersonCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e =>
                                                    {
                                                        // Enabled in stack view with a selection, or in face
                                                        // detail view, and only when SelectedGroups is not
                                                        // null.
                                                        Boolean flag = (this.IsFaceStackView && !this.SelectedFaceItems.IsNullOrEmpty()) || this.IsFaceDetailView;

                                                        return this.SelectedGroups != null ? flag : false;
                                                    },
                               ExecuteCallback = e =>
                                                 {
                                                     // Deletes the selected persons and then clears the
                                                     // selection.
                                                     DeletePersons(this.SelectedGroups);
                                                     this.SetSelectedItems(new IUIMediaItem[0]);
                                                 }
                       };
            }
        }

        /// <summary>
        /// Deletes each group's person, identified through its key item; groups whose key item is
        /// an empty face are skipped.
        /// </summary>
        public static void DeletePersons(IEnumerable<CollectionViewGroupWrapper> groups)
        {
            if (groups != null)
            {
                foreach (CollectionViewGroupWrapper personItem in groups)
                {
                    FaceItemViewModel representativeOfPerson = personItem.KeyItem;
                    if (!representativeOfPerson.IsEmptyFace)
                    {
                        FaceOperations.DeletePerson(representativeOfPerson.Person.PersonKey);
                    }
                }
            }
        }

        /// <summary>
        /// The parameter must be a boxed Int64 group key; a null parameter does nothing.
        /// </summary>
        public ICommand AddPersonToGroupCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e => !this.SelectedFaceItems.IsNullOrEmpty(),
                               ExecuteCallback = parameter =>
                                                 {
                                                     if (parameter != null)
                                                     {
                                                         Int64 groupKey = (Int64)parameter;
                                                         this.AddPersonsToGroup(groupKey);
                                                     }
                                                 }
                       };
            }
        }

        /// <summary>
        /// Adds the selected named persons to the group; with no selection in face detail view,
        /// every positive person key shown in the detail view is added instead.
        /// </summary>
        public ICommand AddToGroupCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e => this.IsThereSelectedPerson,
                               ExecuteCallback = parameter =>
                                                 {
                                                     if (parameter != null)
                                                     {
                                                         Int64 groupKey = (Int64)parameter;

                                                         if (this.SelectedFaceItems.Any())
                                                         {
                                                             this.AddPersonsToGroup(groupKey);
                                                         }
                                                         else if (this.IsFaceDetailView && this.DetailCollection != null)
                                                         {
                                                             IEnumerable<Int64> personKeys = this.DetailCollection.Where(item => item.PersonKey > 0).Select(item => item.PersonKey).Distinct();
                                                             this.AddPersonsToGroup(groupKey, personKeys);
                                                         }
                                                     }
                                                 }
                       };
            }
        }

        /// <summary>
        /// Decides per menu item. The add-to-group item needs another group to add to and a detail
        /// collection; in face detail view it also needs a named detail face, and elsewhere a named
        /// selection. Other items in face detail view need a selection before the base rule
        /// applies. A parameter that is not a MenuItem gives false.
        /// </summary>
        public override ICommand ShowTaskbarPopupWindowCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = param =>
                                                    {
                                                        if (param is MenuItem menuItem)
                                                        {
                                                            if (String.Compare(menuItem.Name, "addToGroupMenuItem", StringComparison.Ordinal) == 0)
                                                            {
                                                                return this.CurrentFaceGroupCollection.IsNullOrEmpty() ? false : this.DetailCollection == null ? false : this.IsFaceDetailView ? this.DetailCollection.Any(faceItem => !String.IsNullOrEmpty(faceItem.PersonName)) : this.IsThereNamedFaceSelected;
                                                            }

                                                            if (this.IsFaceDetailView && this.SelectedFaceItems.IsNullOrEmpty() && String.Compare(menuItem.Name, "addToGroupMenuItem", StringComparison.Ordinal) != 0)
                                                            {
                                                                return false;
                                                            }

                                                            return base.ShowTaskbarPopupWindowCommand.CanExecute(param);
                                                        }

                                                        return false;
                                                    },
                               ExecuteCallback = param => this.ShowTaskbarPopupWindow(param as MenuItem)
                       };
            }
        }

        /// <summary>
        /// Enabled when the selection has no unnamed faces and all its faces share one person, e.g.
        /// two confirmed faces of person 8.
        /// </summary>
        public ICommand RemoveFaceFromPersonCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e =>
                                                    {
                                                        if (!this.SelectedFaceItems.IsNullOrEmpty())
                                                        {
                                                            if (!this.SelectedFaceItems.Any(item => ((FaceItemViewModel)item).FaceKind == FaceState.Unnamed))
                                                            {
                                                                return this.SelectedFaceItems.Select(item => ((FaceItemViewModel)item).PersonKey).Distinct().Count() == 1;
                                                            }
                                                        }

                                                        return false;
                                                    },
                               ExecuteCallback = e => RemoveFaces(this.SelectedFaceItems.OfType<FaceItemViewModel>())
                       };
            }
        }
        
        /// <summary>
        /// The parameter is the target person key; -1 is allowed whenever faces are selected, and
        /// any other key needs a selected face belonging to another person.
        /// </summary>
        public ICommand MoveFaceToPersonCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = parameter =>
                                                    {
                                                        if (parameter != null && !this.SelectedFaceItems.IsNullOrEmpty())
                                                        {
                                                            Int64 personKey = (Int64)parameter;
                                                            if (personKey == -1)
                                                            {
                                                                return !this.SelectedFaceItems.IsNullOrEmpty();
                                                            }

                                                            return this.SelectedFaceItems.OfType<FaceItemViewModel>().Any(item => item.PersonKey != personKey);
                                                        }

                                                        return false;
                                                    },
                               ExecuteCallback = parameter =>
                                                 {
                                                     if (parameter != null)
                                                     {
                                                         Int64 personKey = (Int64)parameter;
                                                         FaceItemViewModel firstItem = this.SelectedFaceItems.FirstOrDefault() as FaceItemViewModel;
                                                         if (firstItem == null)
                                                         {
                                                             return;
                                                         }

                                                         // The first selected face decides the path: if it is
                                                         // unnamed, the selected faces of its person are
                                                         // merged into the target; otherwise each selected
                                                         // face not already under the target is confirmed to
                                                         // it.
                                                         if (firstItem.FaceKind == FaceState.Unnamed)
                                                         {
                                                             Int64 firstItemPersonKey = firstItem.PersonKey;
                                                             List<Int64> faces = this.SelectedFaceItems.Where(item => ((FaceItemViewModel)item).PersonKey == firstItemPersonKey).Select(item => ((FaceItemViewModel)item).FaceKey).ToList();

                                                             // merge
                                                             FaceOperations.MergeUnnamedPersonToPerson(firstItem.PersonKey, personKey, faces);
                                                         }
                                                         else
                                                         {
                                                             IEnumerable<FaceItemViewModel> faceItems = this.SelectedFaceItems.OfType<FaceItemViewModel>().Where(item => item.PersonKey != personKey);
                                                             foreach (FaceItemViewModel faceItem in faceItems)
                                                             {
                                                                 FaceOperations.ConfirmFace(faceItem.FaceKey, personKey);
                                                             }
                                                         }
                                                     }
                                                 }
                       };
            }
        }

        /// <summary>
        /// Enabled for exactly one Confirmed, Suggested or ExcludedSilent face that is not already
        /// its person's key face.
        /// </summary>
        public ICommand ChangePersonPhotoCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e =>
                                                    {
                                                        if (!this.SelectedFaceItems.IsNullOrEmpty() && this.SelectedFaceItems.Count == 1)
                                                        {
                                                            FaceItemViewModel faceItem = ((FaceItemViewModel)this.SelectedFaceItems.First());
                                                            if (faceItem.FaceKind != FaceState.Confirmed && faceItem.FaceKind != FaceState.Suggested && faceItem.FaceKind != FaceState.ExcludedSilent)
                                                            {
                                                                return false;
                                                            }

                                                            if (faceItem.PersonKeyFace != faceItem.FaceKey)
                                                            {
                                                                return true;
                                                            }
                                                        }

                                                        return false;
                                                    },
                               ExecuteCallback = e =>
                                                 {
                                                     FaceItemViewModel faceItem = this.SelectedFaceItems.OfType<FaceItemViewModel>().FirstOrDefault();
                                                     if (faceItem != null)
                                                     {
                                                         FaceOperations.SetPersonKeyFace(faceItem.Person.PersonKey, faceItem.FaceKey, faceItem.FaceKind);
                                                     }
                                                 }
                       };
            }
        }

        /// <summary>
        /// Confirms every suggested face in the detail view to the person of the first one; it acts
        /// only in face detail view.
        /// </summary>
        public ICommand ConfirmAllFaceCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e => !this.IsFaceDetailView || this.DetailCollection == null || this.DetailCollection.Any(item => item.FaceKind == FaceState.Suggested),
                               ExecuteCallback = e =>
                                                 {
                                                     if (this.IsFaceDetailView && this.DetailCollection != null)
                                                     {
                                                         IEnumerable<FaceItemViewModel> faces = this.DetailCollection.Where(item => item.FaceKind == FaceState.Suggested);
                                                         FaceItemViewModel faceItem = faces.FirstOrDefault();
                                                         if (faceItem != null)
                                                         {
                                                             this.ConfirmFaces(faces, faceItem.PersonKey);
                                                         }
                                                     }
                                                 }
                       };
            }
        }

        /// <summary>
        /// Enabled when any selected face is suggested; in face detail view the selected suggested
        /// faces are confirmed to the first one's person.
        /// </summary>
        public ICommand ConfirmFaceCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e =>
                                                    {
                                                        if (!this.SelectedFaceItems.IsNullOrEmpty() && this.SelectedFaceItems.OfType<FaceItemViewModel>().Any(item => item.FaceKind == FaceState.Suggested))
                                                        {
                                                            return true;
                                                        }

                                                        return false;
                                                    },
                               ExecuteCallback = e =>
                                                 {
                                                     if (this.IsFaceDetailView)
                                                     {
                                                         List<FaceItemViewModel> unnamedFaceItems = this.SelectedFaceItems.OfType<FaceItemViewModel>().Where(item => item.FaceKind == FaceState.Suggested).ToList();
                                                         FaceItemViewModel unnamedFaceItem = unnamedFaceItems.FirstOrDefault();
                                                         if (unnamedFaceItem != null)
                                                         {
                                                             ConfirmFaces(unnamedFaceItems, unnamedFaceItem.PersonKey);
                                                         }
                                                     }
                                                 }
                       };
            }
        }
        
        public ICommand CreateSlideshowCommand
        {
            get { return this.MainView.CreateSlideshowCommand; }
        }

        /// <summary>
        /// Uses an exported factory named CreateCopyToCommand when one is present, passing this
        /// instance as selection provider, and the base command otherwise.
        /// </summary>
        public override ICommand CopyToCommand
        {
            get
            {
                Func<ISelectionProvider, ICommand> createCopyToCommand = 
                    CompositionHelper.Default.Container.GetExportedValueOrDefault<Func<ISelectionProvider, ICommand>>("CreateCopyToCommand");
                return createCopyToCommand == null ? base.CopyToCommand : createCopyToCommand(this);
            }
        }

        /// <summary>
        /// Disabled for an empty stack or an empty detail view, and when every selected item is
        /// offline. The playlist depends on the view and the selection; duplicates are removed,
        /// offline files dropped, and the result is handed to the exported slideshow player.
        /// </summary>
        public ICommand QuickSlideshowCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = parameter =>
                                                    {
                                                        if (this.IsFaceStackView && this.StackCollection.IsNullOrEmpty())
                                                        {
                                                            return false;
                                                        }

                                                        if (this.IsFaceDetailView || this.IsGroupDetailView)
                                                        {
                                                            if (this.DetailCollection.IsNullOrEmpty())
                                                            {
                                                                return false;
                                                            }
                                                        }

                                                        return this.SelectedFaceItems.IsNullOrEmpty() || this.SelectedFaceItems.Any(item => ((IMediaItem)item).IsFileOffline == false);
                                                    },
                               ExecuteCallback = parameter =>
                                                 {
                                                     IEnumerable<FaceItemViewModel> items = null;
                                                     FacesGroupViewModel groupViewModel = parameter as FacesGroupViewModel;

                                                     if (groupViewModel != null && this.IsGroupDetailView && !this.DetailCollection.IsNullOrEmpty())
                                                     {
                                                         // For a group passed as parameter in group detail
                                                         // view, plays only confirmed faces, in view order.
                                                         items = this.DetailCollectionView.OfType<FaceItemViewModel>().Where(item => item.FaceKind == FaceState.Confirmed);
                                                     }
                                                     else if (this.IsFaceStackView && !this.StackCollection.IsNullOrEmpty())
                                                     {
                                                         if (this.SelectedFaceItems.IsNullOrEmpty() || this.SelectedFaceItems.Count <= 1)
                                                         {
                                                             items = this.StackCollectionView.OfType<FaceItemViewModel>().Where(item => item.FaceKind == FaceState.Confirmed);
                                                         }
                                                         else
                                                         {
                                                             // With several faces selected in stack view, plays
                                                             // the selected stack items sorted by person name and
                                                             // then file name.
                                                             items = this.FaceStackSelectedItems.OrderBy(item => item.PersonName).ThenBy(item => item.FileName);
                                                         }
                                                     }
                                                     else if (this.IsFaceDetailView || this.IsGroupDetailView)
                                                     {
                                                         if (!this.DetailCollection.IsNullOrEmpty())
                                                         {
                                                             if (this.SelectedFaceItems.IsNullOrEmpty() || this.SelectedFaceItems.Count <= 1)
                                                             {
                                                                 if (this.SelectedFaceItems?.Count == 1)
                                                                 {
                                                                     if (this.SelectedFaceItems[0] is FaceItemViewModel selectedItem)
                                                                     {
                                                                         IEnumerable<FaceItemViewModel> detailItems = this.DetailCollectionView.OfType<FaceItemViewModel>();
                                                                         // Rotates the view so it starts at the selected
                                                                         // face: [a, b, c, d] with c selected becomes [c, d,
                                                                         // a, b].
                                                                         items = detailItems.SkipWhile(item => !item.Equals(selectedItem)).Concat(detailItems.TakeWhile(item => !item.Equals(selectedItem)));
                                                                     }
                                                                 }
                                                                 else
                                                                 {
                                                                     items = this.DetailCollectionView.OfType<FaceItemViewModel>();
                                                                 }
                                                             }
                                                             else
                                                             {
                                                                 items = this.SelectedFaceItems.OfType<FaceItemViewModel>();
                                                             }
                                                         }
                                                     }

                                                     // playing slideshow
                                                     if (!items.IsNullOrEmpty())
                                                     {
                                                         // Duplicates are removed as FaceItemComparer defines
                                                         // equality, keeping the first occurrence.
                                                         List<FaceItemViewModel> faceItemViewModels = items.Distinct(new FaceItemComparer()).ToList();

                                                         if (faceItemViewModels.Count <= 0)
                                                         {
                                                             return;
                                                         }

                                                         // Offline files are filtered after the empty check;
                                                         // whether an empty view plays is left to the
                                                         // player's CanExecute.
                                                         ICollectionView currentCollectionView = CollectionViewSource.GetDefaultView(faceItemViewModels.Where(item => !item.IsFileOffline));
                                                         IQuickSlideshowPlayer quickSlideshowPlayer = CompositionHelper.Default.Container.GetExportedValue<IQuickSlideshowPlayer>();
                                                         if (quickSlideshowPlayer == null)
                                                         {
                                                             Trace.TraceError("Can't get quick slideshow interface");
                                                             return;
                                                         }

                                                         ICommand playCommand = quickSlideshowPlayer.QuickSlideshowCommand;
                                                         if (playCommand != null && playCommand.CanExecute(currentCollectionView))
                                                         {
                                                             playCommand.Execute(currentCollectionView);
                                                         }
                                                     }
                                                 }
                       };
            }
        }

        public ICommand PublishCommand
        {
            get { return this.MainView.PublishCommand; }
        }

        public ICommand UploadCommand
        {
            get { return this.MainView.UploadCommand; }
        }

        /// <summary>
        /// Forwards to the main view's edit-image command with no parameter.
        /// </summary>
        public ICommand ViewImageCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = parameter => this.CanSwitchToImageEditView(parameter as FacesGroupViewModel),
                               ExecuteCallback = (parameter) =>
                                                 {
                                                     ICommand command = MainView.EditImageCommand;
                                                     if (command.CanExecute(null))
                                                     {
                                                         command.Execute(null);
                                                     }
                                                 }
                       };
            }
        }

        /// <summary>
        /// Same gate as ViewImageCommand, but it passes ShowModificationDialog to the main view's
        /// command.
        /// </summary>
        public ICommand EditImageCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = parameter => this.CanSwitchToImageEditView(parameter as FacesGroupViewModel),
                               ExecuteCallback = (parameter) =>
                                                 {
                                                     ICommand command = MainView.EditImageCommand;
                                                     if (command.CanExecute(null))
                                                     {
                                                         command.Execute(ImageEditMode.ShowModificationDialog);
                                                     }
                                                 }
                       };
            }
        }

        /// <summary>
        /// Allowed for a group parameter in a non-empty group detail view. Stack and detail views
        /// otherwise need a selection and a non-empty collection. With a selection, at least one
        /// item must be online; with none, it is allowed.
        /// </summary>
        private Boolean CanSwitchToImageEditView(FacesGroupViewModel groupViewModel)
        {
            if (groupViewModel != null && this.IsGroupDetailView && !this.DetailCollection.IsNullOrEmpty())
            {
                return true;
            }

            if (this.IsFaceStackView)
            {
                if (this.SelectedFaceItems.IsNullOrEmpty() || this.StackCollection.IsNullOrEmpty())
                {
                    return false;
                }
            }

            if (this.IsFaceDetailView || this.IsGroupDetailView)
            {
                if (this.SelectedFaceItems.IsNullOrEmpty() || this.DetailCollection.IsNullOrEmpty())
                {
                    return false;
                }
            }

            if (!this.SelectedFaceItems.IsNullOrEmpty())
            {
                return this.SelectedFaceItems.Any(item => ((IMediaItem)item).IsFileOffline == false);
            }

            return true;
        }

        /// <summary>
        /// Enabled when the first selected item is in the library and any selected item is online;
        /// stack view mails FaceStackSelectedItems, detail views the selected faces, without
        /// offline files.
        /// </summary>
        public ICommand SendByMailCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e => !this.SelectedFaceItems.IsNullOrEmpty() && ((IMediaItem)this.SelectedFaceItems.First()).IsInLibrary && this.SelectedFaceItems.Any(item => ((IMediaItem)item).IsFileOffline == false),
                               ExecuteCallback = e =>
                                                 {
                                                     List<FaceItemViewModel> photoItems = null;
                                                     if (this.IsFaceStackView)
                                                     {
                                                         photoItems = new List<FaceItemViewModel>(this.FaceStackSelectedItems);
                                                     }
                                                     else if (this.IsFaceDetailView || this.IsGroupDetailView)
                                                     {
                                                         photoItems = this.SelectedFaceItems.OfType<FaceItemViewModel>().ToList();
                                                     }
                                                     IMailHelper mailHelper = CompositionHelper.Default.Container.GetExportedValue<IMailHelper>();
                                                     if (mailHelper == null)
                                                     {
                                                         Trace.TraceError("Can't get mail helper interface");
                                                         return;
                                                     }

                                                     IEnumerable<FaceItemViewModel> smmMediaItems = photoItems.Where(item => !item.IsFileOffline);
                                                     mailHelper.SendMail(smmMediaItems.Cast<IUIMediaItem>());
                                                 }
                       };
            }
        }

        /// <summary>
        /// If any item in the toggle set is unmarked, only those items get marked; when all are
        /// already marked, they all get unmarked. E.g. marked A with unmarked B marks B only.
        /// </summary>
        public ICommand ToggleMarkedCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e => !this.SelectedFaceItems.IsNullOrEmpty(),
                               ExecuteCallback = e =>
                                                 {
                                                     IEnumerable<FaceItemViewModel> list = this.ToggleMarkedItems;
                                                     if (list.IsNullOrEmpty())
                                                     {
                                                         return;
                                                     }

                                                     List<FaceItemViewModel> candidates = list.Where(s => !s.IsMarked).ToList();

                                                     if (candidates.Any())
                                                     {
                                                         this.BeginSetMarked(candidates.OfType<IUIMediaItem>(), true);
                                                     }
                                                     else
                                                     {
                                                         // all items are already marked, so we unmark all selected items
                                                         var selectedItems = list.ToList();
                                                         this.BeginSetMarked(selectedItems.OfType<IUIMediaItem>(), false);
                                                     }
                                                 }
                       };
            }
        }

        /// <summary>
        /// Flips the item info panel when item info is enabled.
        /// </summary>
        public ICommand ShowItemInfoCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e => this.IsItemInfoEnabled,
                               ExecuteCallback = e => this.IsItemInfoVisible = !this.IsItemInfoVisible
                       };
            }
        }

        /// <summary>
        /// Exactly one online item can be shown in Explorer.
        /// </summary>
        public ICommand OpenInWindowsExplorerCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e => !this.SelectedFaceItems.IsNullOrEmpty() && this.SelectedFaceItems.Count == 1 && this.SelectedFaceItems.All(item => ((IMediaItem)item).IsFileOffline == false),
                               ExecuteCallback = e => ((IMediaItem)this.SelectedFaceItems.First()).OpenInWindowsExplorer()
                       };
            }
        }

        /// <summary>
        /// Disabled while the recycle bin is recycling, with no selection, or with any offline item
        /// selected.
        /// </summary>
        public ICommand DeleteItemCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e =>
                                                    {
                                                        if (RecycleBin.IsRecycling)
                                                        {
                                                            return false;
                                                        }

                                                        IList<IUIMediaItem> items = this.SelectedFaceItems;

                                                        if (items.IsNullOrEmpty())
                                                        {
                                                            return false;
                                                        }

                                                        return !items.Any(item => ((IMediaItem)item).IsFileOffline == true);
                                                    },
                               ExecuteCallback = e =>
                                                 {
                                                     IList<IUIMediaItem> items = this.SelectedFaceItems;

                                                     if (items.IsNullOrEmpty())
                                                     {
                                                         return;
                                                     }

                                                     DeleteHelper.DeleteItems(items);
                                                 }
                       };
            }
        }

        /// <summary>
        /// Exactly one online item is renamed; Skip(1).Any() rejects a second one without counting
        /// the whole list. The rename goes through the exported media info view model.
        /// </summary>
        public ICommand RenameItemCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e =>
                                                    {
                                                        IList<IUIMediaItem> smmMediaItems = this.SelectedFaceItems;

                                                        if (smmMediaItems.IsNullOrEmpty() || smmMediaItems.Skip(1).Any())
                                                        {
                                                            return false;
                                                        }

                                                        return !smmMediaItems.Any(item => ((IMediaItem)item).IsFileOffline == true);
                                                    },
                               ExecuteCallback = e =>
                                                 {
                                                     IMediaInfoViewModel mediaInfoViewModel = CompositionHelper.Default.Container.GetExportedValue<IMediaInfoViewModel>();

                                                     if (mediaInfoViewModel == null)
                                                     {
                                                         Trace.TraceError("Can't get MediaInfoViewModel");
                                                         return;
                                                     }

                                                     IUIMediaItem smmMediaItem = this.SelectedFaceItems.FirstOrDefault();

                                                     if (mediaInfoViewModel.RenameItemCommand.CanExecute(smmMediaItem))
                                                     {
                                                         mediaInfoViewModel.RenameItemCommand.Execute(smmMediaItem);
                                                     }
                                                 }
                       };
            }
        }

        /// <summary>
        /// Starts tag editing for the selected faces through the exported media info view model.
        /// </summary>
        public ICommand AddTagCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = e => !this.SelectedFaceItems.IsNullOrEmpty(),
                               ExecuteCallback = e =>
                                                 {
                                                     Lazy<IMediaInfoViewModel> infoView = CompositionHelper.Default.Container.GetExport<IMediaInfoViewModel>();
                                                     infoView.Value.StartEditingTagName(this.SelectedFaceItems);
                                                 }
                       };
            }
        }

        /// <summary>
        /// Exactly one online item that is in the library can be printed.
        /// </summary>
        public ICommand PrintItemCommand
        {
            get
            {
                return new GenericCommand
                       {
                               CanExecuteCallback = parameter => !this.SelectedFaceItems.IsNullOrEmpty() && 1 == this.SelectedFaceItems.Count && ((IMediaItem)this.SelectedFaceItems.First()).IsMediaItemInLibrary() && this.SelectedFaceItems.All(item => ((IMediaItem)item).IsFileOffline == false),
                               ExecuteCallback = parameter => ((IMediaItem)this.SelectedFaceItems.First()).PrintItem()
                       };
            }
        }

        public ICommand CreateVirtualAlbumCommand
        {
            get { return this.MainView.CreateVirtualAlbumCommand; }
        }

        public ICommand ChangeDateAndTimeCommand
        {
            get { return this.MainView.ChangeDateAndTimeCommand; }
        }

        public ICommand OpenFileDialogCommand
        {
            get { return this.MainView.OpenFileDialogCommand; }
        }

        #endregion Command

        #region IEditImageItemsProvider Members

        /// <summary>
        /// Builds the list for the image editor. Stack view uses the selection. A single selection
        /// in a detail view uses the whole view, with the current item being the face sharing the
        /// selected file key. Several uses the selection. The items are deduplicated and sorted by
        /// person name and then file name, which can differ from view order.
        /// </summary>
        IEnumerable IEditImageItemsProvider.Items
        {
            get
            {
                if (this.SelectedFaceItems.IsNullOrEmpty())
                {
                    return null;
                }

                FaceItemViewModel selectedItem = null;
                IEnumerable<FaceItemViewModel> items = null;

                if (this.IsFaceStackView)
                {
                    items = this.SelectedFaceItems.OfType<FaceItemViewModel>();
                    selectedItem = items.FirstOrDefault();
                }
                else if (this.IsFaceDetailView || this.IsGroupDetailView)
                {
                    if (!this.DetailCollection.IsNullOrEmpty())
                    {
                        if (this.SelectedFaceItems.Count == 1)
                        {
                            items = this.DetailCollectionView.OfType<FaceItemViewModel>();

                            Int64 fileKey = this.SelectedFaceItems.OfType<FaceItemViewModel>().First().FileKey;
                            selectedItem = items.FirstOrDefault(item => item.FileKey == fileKey);
                        }
                        else
                        {
                            items = this.SelectedFaceItems.OfType<FaceItemViewModel>();

                            selectedItem = items.FirstOrDefault();
                        }
                    }
                }

                if (items.IsNullOrEmpty())
                {
                    return null;
                }

                items = items.Distinct(new FaceItemComparer());
                items = items.OrderBy(item => item.PersonName).ThenBy(item => item.FileName);

                // A new collection view over a copy is positioned on the chosen item.
                ICollectionView currentCollectionView = CollectionViewSource.GetDefaultView(new ObservableCollection<FaceItemViewModel>(items));
                currentCollectionView.MoveCurrentTo(selectedItem);
                return currentCollectionView;
            }
        }

        /// <summary>
        /// The editor always opens in normal mode for this view.
        /// </summary>
        ImageEditMode IEditImageItemsProvider.ImageEditMode
        {
            get { return ImageEditMode.Normal; }
        }

        /// <summary>
        /// Returns null, so the editor gets no grouping from this view.
        /// </summary>
        GroupDescription IEditImageItemsProvider.EffectiveGroupDescription
        {
            get { return null; }
        }

        #endregion
    }
}
