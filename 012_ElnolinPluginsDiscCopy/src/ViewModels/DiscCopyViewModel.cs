namespace Elnolin.Plugins.DiscCopy.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;

    using Ellemex.Framework.Burn.ViewModel;
    using Ellemex.Framework.MediaLibrary;
    using EvdaZa;
    using EvdaZa.Extensions;
    using Ellemex.License;

    using Elnolin.Plugins.DiscCopy.Plugin;
    using Elnolin.Plugins.DiscCopy.Resources;
    using Elnolin.Sdk.Attributes;
    using Elnolin.Sdk.Burning;
    using Elnolin.Sdk.Dialogs;
    using Elnolin.Sdk.Helper;
    using Elnolin.Sdk.ViewModels;

    /// <summary>
    /// Disc copy view model to be used with <see cref="BurnApi.Engine"/>
    /// </summary>
    [ExportViewModel(ViewModes.Default)]
    [ExportViewModel("DiscCopy.DiscCopyViewModel")]
    [Export]
    public class DiscCopyViewModel : MainViewModelBase
    {
        /// <summary>
        /// The contract name
        /// </summary>
        public const string ContractName = "DiscCopy.DiscCopyViewModel";

        /// <summary>
        /// Web link ids passed to WebLinkHelper, one for the upgrade button and one for the
        /// advertising graphic.
        /// </summary>
        private const WebLinkId DiscCopyUpgradeButtonLinkID = (WebLinkId)111087723;
        private const WebLinkId DiscCopyAdvGraphicLinkID = (WebLinkId)111087725;

        /// <summary>
        /// Burn sub-phases during which progress may switch the advertisement on; reading an image
        /// qualifies in any phase.
        /// </summary>
        private static readonly HashSet<SubBurnPhase> subBurnPhaseShowAdvertisement = new HashSet<SubBurnPhase>
                                                                                     {
                                                                                         SubBurnPhase.Prepare,
                                                                                         SubBurnPhase.CreateTemporaryFileStructure,
                                                                                         SubBurnPhase.Flush
                                                                                     };

        private bool canFadeInfoMessage;
        private bool isAdvertiseAdvancedCopyFeaturesActive;

        /// <summary>
        /// Gets or sets the disc copy operation.
        /// </summary>
        /// <value>The disc copy operation.</value>
        public DiscCopyOperation DiscCopyOperation { get; set; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        public override String Title
        {
            get { return Resources.Strings.IDS_DISCCOPYPLUGIN_TITLE; }
        }

        #region Taskbar properties

        /// <summary>
        /// Gets a value indicating whether this instance has taskbar center button cutout.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has taskbar center button cutout; otherwise, <c>false</c>.
        /// </value>
        public override Boolean HasTaskbarCenterButtonCutout
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has taskbar menu button cutout.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has taskbar menu button cutout; otherwise, <c>false</c>.
        /// </value>
        public override Boolean HasTaskbarMenuButtonCutout
        {
            get { return false; }
        }

        #endregion

        #region LibraryAdapter

        /// <summary>
        /// Gets the library adapter.
        /// </summary>
        protected override LibraryAdapter LibraryAdapter
        {
            get { return null; }
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether this view can execute the back command
        /// </summary>
        /// <value>true if this view can navigate backwards</value>
        public override Boolean IsBackNavigationSupported
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a boolean value which indicates whether this view model is a browsing view or not.
        /// </summary>
        /// <remarks>
        /// This property can be used to check if the current view is a browsing view and for example,
        /// Insert disc notifications should not be shown
        /// </remarks>
        /// <value><c>true</c> if this is a browsing view; otherwise, <c>false</c>.</value>
        public override Boolean IsBrowsingView
        {
            get { return false; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscCopyViewModel" /> class.
        /// </summary>
        public DiscCopyViewModel()
        {
            // This static event subscription is removed again in Dispose, which keeps the view
            // model from being held after disposal.
            EntryPoint.MainWindowClosing += EntryPoint_MainWindowClosing;

            DiscCopyOperation = new DiscCopyOperation(this);
        }

        #region CanFadeInfoMessage

        /// <summary>
        /// Gets or sets a value indicating whether this instance can fade info message.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can fade info message; otherwise, <c>false</c>.
        /// </value>
        public Boolean CanFadeInfoMessage
        {
            get => canFadeInfoMessage;

            set
            {
                if (canFadeInfoMessage != value)
                {
                    canFadeInfoMessage = value;

                    // raise the property changed event, cause we have a new value.
                    ReportPropertyChanged("CanFadeInfoMessage");
                }
            }
        }

        #endregion

        /// <summary>
        /// Called when [application store serial number activated].
        /// </summary>
        /// <param name="e">The <see cref="ActivationEventArgs"/> instance containing the event data.</param>
        protected override void OnAppStoreSerialNumberActivated(ActivationEventArgs e)
        {
            base.OnAppStoreSerialNumberActivated(e);

            // Activating a serial number can change the license check inside the getter, so
            // bindings are told to read it again.
            ReportPropertyChanged(nameof(IsAdvertiseAdvancedCopyFeaturesActive));
        }

        private void EntryPoint_MainWindowClosing(Object sender, CancelEventArgs e)
        {
            // If another handler has already refused the close, there is nothing left to decide.
            if (e.Cancel)
            {
                return;
            }

            if (DiscCopyOperation.IsActive)
            {
                var icon =
                    BitmapFrame.Create(
                        new Uri("pack://application:,,,/MediaHub.Sdk;Component/Resources/Icons/icon_warning_24.png"),
                        BitmapCreateOptions.None,
                        BitmapCacheOption.Default);

                // The user is asked whether to abort only when cancelling is possible right now;
                // otherwise they are just told the window cannot close.
                if (DiscCopyOperation.CancelCommand.CanExecute(null))
                {
                    var questionResult = UXMessageBox.Show(Sdk.Resources.Strings.IDS_CANNOT_CLOSE_BUT_CAN_ABORT,
                                                 Application.Current.MainWindow.Title,
                                                 MessageBoxButton.YesNo,
                                                 icon,
                                                 MessageBoxResult.No);

                    // CanExecute is checked again because the operation may have finished or
                    // changed state while the dialog was open.
                    if (questionResult == MessageBoxResult.Yes && DiscCopyOperation.CancelCommand.CanExecute(null))
                    {
                        // This argument tells the cancel command not to show its own abort
                        // warning, since the user has just confirmed.
                        DiscCopyOperation.CancelCommand.Execute("SkipWarningOnCancel");
                    }
                }
                else
                {
                    UXMessageBox.Show(Sdk.Resources.Strings.IDS_CANNOT_CLOSE_CANNOT_ABORT,
                                         Application.Current.MainWindow.Title,
                                         MessageBoxButton.OK,
                                         icon,
                                         MessageBoxResult.OK);
                }

                // The close is refused in both branches, even after a cancel is requested, so the
                // window stays open while a copy is active.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Called when [activated].
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();

            // Dispose sets the operation to null, so activating again after disposal creates a new
            // one.
            if (DiscCopyOperation == null)
            {
                DiscCopyOperation = new DiscCopyOperation(this);
            }

            // Devices are added only when both lists are empty, so activating repeatedly does not
            // add the same drives again.
            if (DiscCopyOperation != null && DiscCopyOperation.SourceDevicesView.IsNullOrEmpty() && DiscCopyOperation.TargetDevicesView.IsNullOrEmpty())
            {
                DiscCopyOperation.AddDevices(BurnApi.Engine.OpticalDevicesViewFactory(BurnEngine.DevicesFilterMode.All, false).OfType<OpticalDevice>());
            }

            DiscCopyOperation.OnActivated();

            // Each activation starts with the info message fade and the advertisement turned off.
            CanFadeInfoMessage = false;
            IsAdvertiseAdvancedCopyFeaturesActive = false;

            // register the needed property changed events
            DiscCopyOperation.PropertyChanged += DiscCopyOperation_PropertyChanged;
        }

        /// <summary>
        /// Called when [deactivated].
        /// </summary>
        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            // Detaches the handler added in OnActivated so repeated activations do not stack
            // subscriptions.
            if (DiscCopyOperation != null)
            {
                DiscCopyOperation.PropertyChanged -= DiscCopyOperation_PropertyChanged;
            }
        }

        private void DiscCopyOperation_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Only progress updates from a running operation with a current action are considered.
            if ("CurrentProgress" == e.PropertyName
                && DiscCopyOperation.IsActive
                && DiscCopyOperation.BurnContext.CurrentAction != null)
            {
                if (ActionType.ReadImage == DiscCopyOperation.BurnContext.CurrentAction.ActionType
                    || DiscCopyOperation.BurnContext.CurrentAction.ActionType == ActionType.Burn
                    && subBurnPhaseShowAdvertisement.Contains(DiscCopyOperation.BurnContext.CurrentSubBurnPhase)
                )
                {
                    // Progress must be above 1 before the advertisement is requested, so it does
                    // not appear at the very start of a phase.
                    if (DiscCopyOperation.CurrentProgress > 1)
                    {
                        IsAdvertiseAdvancedCopyFeaturesActive = true;
                    }
                }
            }
        }

        /// <summary>
        /// The license decides whether the upgrade advertisement may be offered at all.
        /// </summary>
        private static Boolean CanAdvertiseAdvancedFeatures
        {
            get
            {
                return LicenseHelper.IsFeatureAvailable(LicenseLimitationId.UpgradeButton_CopyDisc);
            }
        }

        /// <summary>
        /// Gets the looking for advanced copy features command.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public ICommand LookingForAdvancedCopyFeaturesCommand
        {
            get
            {
                // Each read of the property returns a new command instance.
                return new GenericCommand
                {
                    CanExecuteCallback = e => CanAdvertiseAdvancedFeatures,
                    ExecuteCallback = e => WebLinkHelper.AdvertiseAdvancedBurnFeatures(DiscCopyUpgradeButtonLinkID),
                };
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public ICommand BurnAdvertisingGraphicCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = e => true,
                    ExecuteCallback = e => WebLinkHelper.AdvertiseAdvancedBurnFeatures(DiscCopyAdvGraphicLinkID)
                };
            }
        }

        public bool IsAdvertiseAdvancedCopyFeaturesActive
        {
            // Reads true only when the flag is set and the license also allows the upgrade
            // advertisement.
            get => isAdvertiseAdvancedCopyFeaturesActive && CanAdvertiseAdvancedFeatures;

            set
            {
                if ((value && DiscCopyOperation.IsActive) || !DiscCopyOperation.IsActive)
                {
                    isAdvertiseAdvancedCopyFeaturesActive = value;
                }
                else
                {
                    isAdvertiseAdvancedCopyFeaturesActive = false;
                }
                ReportPropertyChanged(nameof(IsAdvertiseAdvancedCopyFeaturesActive));
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(Boolean disposing)
        {
            // Managed cleanup only runs when called from Dispose(), not from a finalizer.
            if (disposing)
            {
                // remove event handler
                EntryPoint.MainWindowClosing -= EntryPoint_MainWindowClosing;

                if (DiscCopyOperation != null)
                {
                    DiscCopyOperation.Dispose();
                    // Set to null so OnActivated builds a fresh operation if this instance is
                    // activated again.
                    DiscCopyOperation = null;
                }
            }

            base.Dispose(disposing);
        }
    }
}
