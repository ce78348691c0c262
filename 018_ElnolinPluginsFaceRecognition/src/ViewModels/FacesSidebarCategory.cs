/*
 * Builds the sidebar's Faces category and one child entry per face group, and ties license state,
 * group change events and scanner state together. FacesGroupItemsProvider passes the category's
 * Items to the photo/video sidebar. The constructor checks the license. If it passes, a background
 * job subscribes to scanner state, initializes the controller and loads the groups. If it fails,
 * the category stays blocked. Group add, remove and rename events keep CustomItems sorted by title
 * under the current culture. When license activation flips, the group entries are parked in
 * oldItems and later put back, so they survive a blocked period.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using EvdaZa;
using EvdaZa.Extensions;
using EvdaZa.Helper;
using Ellemex.MediaLibrary;
using Elnolin.Plugins.FaceRecognition.Helpers;
using Elnolin.Plugins.FaceRecognition.Plugin;
using Elnolin.Plugins.FaceRecognition.Resources;
using Elnolin.Plugins.FaceRecognition.Views;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Interfaces;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// Holds no list of its own and returns the imported category's Items, so every change the
    /// category makes to its items shows up here.
    /// </summary>
    [ExportSidebarItemsProvider("SidebarCategory.PhotoVideo", 5)]
    public sealed class FacesGroupItemsProvider : IItemsProvider
    {
        /// <summary>
        /// Assigned once by the importing constructor.
        /// </summary>
        private FacesSidebarCategory category;

        [ImportingConstructor]
        public FacesGroupItemsProvider(FacesSidebarCategory category)
        {
            this.category = category;
        }

        IList IItemsProvider.Items
        {
            get { return this.category.Items; }
        }
    }

    /// <summary>
    /// Exported so FacesGroupItemsProvider can receive it through its importing constructor.
    /// </summary>
    [Export]
    public sealed class FacesSidebarCategory : SidebarCategory
    {
        public const string CategoryId = "Sidebar.Faces";
        public const string AutomationIdString = "Sidebar.Faces";

        /// <summary>
        /// Resolved lazily from the composition container. Reading CreateFaceGroupCommand during
        /// construction forces .Value, so the view model exists before any queued background work
        /// reads it.
        /// </summary>
        private readonly System.Lazy<FacesBrowsingViewModel> lazyFacesBrowsingViewModel = Sdk.CompositionHelper.Default.Container.GetExport<FacesBrowsingViewModel>();

        /// <summary>
        /// Makes the one-time setup (subscribe, Initialize, LoadGroup) run at most once. It is set
        /// before the work is queued, and it also decides whether a later deactivation has a scan
        /// to stop.
        /// </summary>
        private bool hasBeenActivated;

        public FacesSidebarCategory() : base(CategoryId, Resources.Strings.IDS_PLUGIN_FACES_FACES, string.Empty, "MainViewMode.FaceBrowsing")
        {
            // FacesGroupChanged is subscribed through the type rather than an instance, so the
            // shutdown handler is where that subscription is removed.
            EntryPoint.AppShutdown += this.EntryPoint_AppShutdown;

            // Sets only the initial state. An unlicensed start leaves IsVisible untouched and sets
            // IsBlockedByLicense instead.
            if (FaceLicenseHelper.CheckFaceRecognitionLicense())
            {
                this.IsVisible = true;
            }
            else
            {
                this.IsBlockedByLicense = true;
            }

            this.ContextMenu = new FacesSidebarContextMenu();
            this.HasButton = true;
            // Reading this property triggers the lazy view-model export right here, on the
            // constructing thread.
            this.ButtonCommand = CreateFaceGroupCommand;
            this.ButtonIcon = ImageProvider.CreateImageSource(new Uri("pack://application:,,,/FaceRecognition;Component/Resources/Icons/creategroup_16.png"), false);
            this.ButtonToolTip = Strings.IDS_PLUGIN_FACES_CREATEGROUP;

            // Subscribed whether or not the license passed, so group events keep editing
            // CustomItems even while the category is blocked.
            FacesBrowsingViewModel.FacesGroupChanged += this.FacesBrowsingViewModel_FacesGroupChanged;

            if (!IsBlockedByLicense)
            {
                // If the sidebar is visible by default
                this.hasBeenActivated = true;
                // The handler is attached before Initialize runs, so a scanner state change raised
                // during initialization still reaches IsFaceDetecting. LoadGroup runs only after
                // the controller is initialized.
                CustomThreadPool.QueueUserWorkItem(() =>
                {
                    FaceRecognitionController.Instance.FaceScannerStateChanged += this.FaceRecognitionController_FaceScannerStateChanged;

                    FaceRecognitionController.Instance.Initialize();
                    this.lazyFacesBrowsingViewModel.Value.LoadGroup();                    
                });
            }
        }

        private void EntryPoint_AppShutdown(object sender, EventArgs args)
        {
            // The controller is shut down first, then the static group-event handler is removed.
            FaceRecognitionController.Instance.Shutdown();
            FacesBrowsingViewModel.FacesGroupChanged -= this.FacesBrowsingViewModel_FacesGroupChanged;
        }

        /// <summary>
        /// Routes Add, Remove and Rename to their helpers. Any other action is ignored.
        /// </summary>
        private void FacesBrowsingViewModel_FacesGroupChanged(object sender, FacesGroupEventArgs e)
        {
            if (e.GroupAction == FacesGroupAction.Add)
            {
                this.AddGroup(e);
            }
            else if (e.GroupAction == FacesGroupAction.Remove)
            {
                this.RemoveGroup(e);
            }
            else if (e.GroupAction == FacesGroupAction.Rename)
            {
                this.RenameGroup(e);
            }
        }

        private void FaceRecognitionController_FaceScannerStateChanged(object sender, FaceScannerStateChangedEventArgs e)
        {
            // Null arguments are ignored. Otherwise the flag mirrors IsStarted, and the property
            // raises a change notification only when the value actually differs.
            if (e == null) return;
            this.IsFaceDetecting = e.IsStarted;
        }

        /// <summary>
        /// Runs for both activation and inactivation and re-reads the license instead of trusting
        /// which event fired. When licensed, it unblocks, runs the one-time setup if it never ran,
        /// then restores parked group entries, fixes the view and restarts the scan. When not
        /// licensed, it blocks, and if setup ever ran it stops the scan and parks the group
        /// entries.
        /// </summary>
        private void OnSerialNumberActivationChanged()
        {
            if (FaceLicenseHelper.CheckFaceRecognitionLicense())
            {
                this.IsVisible = true;
                this.IsBlockedByLicense = false;

                if (!this.hasBeenActivated)
                {
                    this.hasBeenActivated = true;
                    CustomThreadPool.QueueUserWorkItem(() =>
                    {
                        FaceRecognitionController.Instance.FaceScannerStateChanged += this.FaceRecognitionController_FaceScannerStateChanged;

                        FaceRecognitionController.Instance.Initialize();
                        this.lazyFacesBrowsingViewModel.Value.LoadGroup();                        
                    });
                }

                // The list and view work is queued with BeginInvoke, so it runs asynchronously on
                // the dispatcher after this method returns.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // AddItem inserts each entry by title, so the restored entries come back
                    // sorted whatever order they were saved in.
                    this.oldItems.ForEach((FacesGroupSidebarItem item) => this.AddItem(item));
                    this.oldItems.Clear();
                    this.lazyFacesBrowsingViewModel.Value.SwitchToCorrectView();

                    FaceRecognitionController.Instance.TryRestartScan();
                }));
            }
            else
            {
                this.IsTipVisible = false;
                this.IsBlockedByLicense = true;

                if (this.hasBeenActivated)
                {
                    FaceRecognitionController.Instance.StopScan();

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Cleared first so a second deactivation does not park duplicates. Only
                        // FacesGroupSidebarItem entries are saved; CustomItems.Clear then drops
                        // every entry, including any of other types.
                        this.oldItems.Clear();
                        foreach (var item in this.CustomItems)
                        {
                            var facesGroupItem = item as FacesGroupSidebarItem;
                            if (facesGroupItem != null)
                            {
                                this.oldItems.Add(facesGroupItem);
                            }
                        }
                        this.CustomItems.Clear();

                        this.lazyFacesBrowsingViewModel.Value.SwitchToCorrectView();
                    }));
                }
            }
        }

        /// <summary>
        /// CancelFaceDetectingCommand reads this in its CanExecute check.
        /// </summary>
        public bool IsFaceDetecting
        {
            get { return this.isFaceDetecting; }
            set
            {
                if (this.isFaceDetecting != value)
                {
                    this.isFaceDetecting = value;
                    this.ReportPropertyChanged("IsFaceDetecting");
                }
            }
        }

        #region Sidebar Item Management

        public override string AutomationId
        {
            get { return AutomationIdString; }
        }

        public override void OnClick()
        {
            base.OnClick();
        }

        /// <summary>
        /// Counts the entries whose title sorts at or before the new one and inserts at that count.
        /// This keeps the list sorted if it already was, with equal titles placed after the
        /// existing ones. Example: [Ann, Bob, Dan] plus a new "Bob" gives count 2, so the list
        /// becomes [Ann, Bob, Bob, Dan].
        /// </summary>
        private void AddItem(FacesGroupSidebarItem item)
        {
            // sort by string
            var count = this.CustomItems.Count((SidebarItem customItem) => string.Compare(customItem.SidebarTitle, item.SidebarTitle, StringComparison.CurrentCulture) <= 0);
            this.CustomItems.Insert(count, item);
        }

        private void AddGroup(FacesGroupEventArgs e)
        {
            // Groups with a null or empty name never get a sidebar entry.
            if (!string.IsNullOrEmpty(e.GroupItem.GroupName))
            {
                this.AddItem(new FacesGroupSidebarItem(e.GroupItem.GroupName, "MainViewMode.FaceBrowsing", e.GroupItem));
            }
        }

        private void RemoveGroup(FacesGroupEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.GroupItem.GroupName))
            {
                // Matches by ItemContext equality, not by title. The loop breaks right after
                // Remove so enumeration does not continue over the changed collection.
                foreach (var item in this.CustomItems)
                {
                    if (item.ItemContext.Equals(e.GroupItem))
                    {
                        this.CustomItems.Remove(item);   
                        break;
                    }
                }
            }            
        }

        private void RenameGroup(FacesGroupEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.GroupItem.GroupName))
            {
                // The entry is found by comparing each context's current GroupName with the
                // event's name, so it is found only when its context already holds the new name.
                // newNameIndex is the first entry that sorts after that name.
                var oldNameIndex = this.CustomItems.FindIndex((SidebarItem item) => item.ItemContext is FacesGroupViewModel && string.Compare((item.ItemContext as FacesGroupViewModel).GroupName, e.GroupItem.GroupName, StringComparison.CurrentCulture) == 0);
                var newNameIndex = this.CustomItems.FindIndex((SidebarItem item) => item.ItemContext is FacesGroupViewModel && string.Compare((item.ItemContext as FacesGroupViewModel).GroupName, e.GroupItem.GroupName, StringComparison.CurrentCulture) > 0);
                // No need to adjust item order.
                if (newNameIndex == oldNameIndex + 1 || (newNameIndex < 0 && oldNameIndex == (this.CustomItems.Count() - 1)))
                    return;

                // Looks up the same entry that oldNameIndex points at, this time as an object so
                // it can be removed and reinserted.
                var sidebarItem = this.CustomItems.FirstOrDefault((SidebarItem item) => item.ItemContext is FacesGroupViewModel && string.Compare((item.ItemContext as FacesGroupViewModel).GroupName, e.GroupItem.GroupName, StringComparison.CurrentCulture) == 0);
                if (sidebarItem != null)
                {
                    this.CustomItems.Remove(sidebarItem);
                }

                // Adjust item order.
                newNameIndex = this.CustomItems.FindIndex((SidebarItem item) => item.ItemContext is FacesGroupViewModel && string.Compare((item.ItemContext as FacesGroupViewModel).GroupName, e.GroupItem.GroupName, StringComparison.CurrentCulture) > 0);
                if (sidebarItem != null && newNameIndex >= 0)
                {
                    this.CustomItems.Insert(newNameIndex, sidebarItem);
                }
                else if(sidebarItem != null && newNameIndex < 0)
                {
                    // Nothing sorts after the new name, so the entry goes at the end.
                    this.CustomItems.Insert(this.CustomItems.Count(), sidebarItem);
                }
                
                if (sidebarItem != null && sidebarItem.ItemContext != null)
                {
                    // Reached only when the entry was moved. The early return above skips this
                    // reselection.
                    this.MainView.TrySelectView(sidebarItem.ViewMode, sidebarItem.ItemContext);
                }
            }
        }

        #endregion

        #region Command Properties

        #region CancelFaceDetectingCommand

        /// <summary>
        /// Builds a new command on every read. Executing it stops the scan and clears the flag
        /// immediately rather than waiting for a scanner-state event.
        /// </summary>
        public ICommand CancelFaceDetectingCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate(object e) { return this.IsFaceDetecting; },
                    ExecuteCallback = delegate(object e)
                    {
                        FaceRecognitionController.Instance.StopScan();
                        this.IsFaceDetecting = false;
                    }
                };
            }
        }

        #endregion

        #region CreateFaceGroupCommand

        public ICommand CreateFaceGroupCommand
        {
            // Forwards to the browsing view model; the first read forces the lazy export.
            get { return this.lazyFacesBrowsingViewModel.Value.CreateEmptyFaceGroupCommand; }
        }

        #endregion

        #region RemoveGroupPersonCommand

        public ICommand RemoveGroupPersonCommand
        {
            get { return this.lazyFacesBrowsingViewModel.Value.RemoveGroupPersonCommand; }
        }

        #endregion

        #endregion

        #region Virtual Method

        /// <summary>
        /// Activation and inactivation both go to the same handler, which decides by re-reading the
        /// license.
        /// </summary>
        protected override void OnAppStoreSerialNumberActivated(ActivationEventArgs e)
        {
            base.OnAppStoreSerialNumberActivated(e);
            this.OnSerialNumberActivationChanged();
        }

        protected override void OnAppStoreSerialNumberInactivated(ActivationEventArgs e)
        {
            base.OnAppStoreSerialNumberInactivated(e);
            this.OnSerialNumberActivationChanged();
        }

        #endregion

        /// <summary>
        /// Backing field for IsFaceDetecting.
        /// </summary>
        private bool isFaceDetecting;
        /// <summary>
        /// Holds the group entries while the license is inactive. It is touched only inside
        /// dispatcher callbacks.
        /// </summary>
        private List<FacesGroupSidebarItem> oldItems = new List<FacesGroupSidebarItem>();
    }

    /// <summary>
    /// One sidebar entry per face group, with the group as ItemContext. Each command forwards to
    /// the matching browsing view-model command, passing ItemContext and ignoring the command's own
    /// parameter.
    /// </summary>
    public class FacesGroupSidebarItem : SidebarItem
    {
        // Restrict use of System.IO.Path.GetInvalidFileNameChars to prevent incorrect name length
        // but still allow '\' '/' characters in group name.
        public static bool AllowInvalidFileNameChar
        {
            get { return false; }
        }

        /// <summary>
        /// Each entry wraps its own Lazy export.
        /// </summary>
        private readonly System.Lazy<FacesBrowsingViewModel> lazyFacesBrowsingViewModel = Sdk.CompositionHelper.Default.Container.GetExport<FacesBrowsingViewModel>();
        
        public FacesGroupSidebarItem(string sidebarTitle, string viewMode, object itemContext)
            : base("pack://application:,,,/FaceRecognition;Component/Resources/Icons/creategroup_16.png", viewMode, itemContext)
        {
            this.ContextMenu = new GroupSidebarContextMenu();
            // The title is set separately from ItemContext. This is the value AddItem sorts on.
            this.SidebarTitle = sidebarTitle;
        }

        #region Sidebar Item Management

        public override string AutomationId
        {
            // Every group entry reports the same automation id.
            get { return "GroupName"; }
        }

        #endregion

        #region Command Properties

        #region PlaySlideshowCommand

        public ICommand PlaySlideshowCommand
        {
            get
            {
                // A new wrapper is built on every read. Both CanExecute and Execute pass this
                // entry's ItemContext, not the supplied parameter.
                return new GenericCommand
                {
                    CanExecuteCallback = delegate(object parameter) { return this.lazyFacesBrowsingViewModel.Value.QuickSlideshowCommand.CanExecute(this.ItemContext); },
                    ExecuteCallback = delegate(object parameter) { this.lazyFacesBrowsingViewModel.Value.QuickSlideshowCommand.Execute(this.ItemContext); }
                };
            }
        }

        #endregion

        #region PublishCommand

        public ICommand PublishCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate(object parameter) { return this.lazyFacesBrowsingViewModel.Value.PublishCommand.CanExecute(this.ItemContext); },
                    ExecuteCallback = delegate(object parameter) { this.lazyFacesBrowsingViewModel.Value.PublishCommand.Execute(this.ItemContext); }
                };
            }
        }

        #endregion

        #region RemoveGroupPersonCommand

        public ICommand RemoveGroupPersonCommand
        {
            get { return this.lazyFacesBrowsingViewModel.Value.RemoveGroupPersonCommand; }
        }

        #endregion

        #region RenameFaceGroupCommand

        public ICommand RenameFaceGroupCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate(object parameter) { return this.lazyFacesBrowsingViewModel.Value.RenameFaceGroupCommand.CanExecute(this.ItemContext); },
                    ExecuteCallback = delegate(object parameter) { this.lazyFacesBrowsingViewModel.Value.RenameFaceGroupCommand.Execute(this.ItemContext); }
                };
            }
        }

        #endregion

        #region DeleteFaceGroupCommand

        public ICommand DeleteFaceGroupCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate(object parameter) { return this.lazyFacesBrowsingViewModel.Value.DeleteFaceGroupCommand.CanExecute(this.ItemContext); },
                    ExecuteCallback = delegate(object parameter) { this.lazyFacesBrowsingViewModel.Value.DeleteFaceGroupCommand.Execute(this.ItemContext); }
                };
            }
        }

        #endregion

        #endregion
    }
}
