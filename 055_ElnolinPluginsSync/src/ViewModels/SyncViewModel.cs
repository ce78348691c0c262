/*
 * Exposes one shared, exported view model that decides when a Sync command may run for the device
 * currently selected in the device browser. It also shows when that device was last synced and
 * starts a sync with the device's saved settings. The constructor hooks the app shutdown, the
 * browser's current-device change, sync facade and backup/restore property changes and device
 * attach/remove events, then picks up the device already selected. The handlers keep DeviceItem
 * and the canCommandExecute flag in step with device and sync state, raising notifications so the
 * command's CanExecute is requeried. Starting a sync reads LastDeviceSyncSetting, so Load has to
 * run before the command executes.
 */
namespace Elnolin.Plugins.Sync.ViewModels
{
    using System;
    using System.ComponentModel.Composition;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using DeviceConnectorLib;
    using Ellemex.DeviceMonitorLib;
    using DeviceSync;
    using Ellemex.DeviceManagerLibrary;
    using EvdaZa;
    using Ellemex.Framework.MediaLibrary;
    using Elnolin.Plugins.Sync.Helpers;
    using Elnolin.Plugins.Sync.Plugin;
    using Elnolin.Plugins.Sync.Resources;
    using Elnolin.Sdk;
    using Elnolin.Sdk.Attributes;
    using Elnolin.Sdk.ViewModels;

    /// <summary>
    /// With the Shared creation policy the container hands out a single instance, so the
    /// subscriptions made in the constructor happen once per container.
    /// </summary>
    [ExportViewModel("SyncPlugin.SyncViewModel")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SyncViewModel : SyncSettingCategory, IDisposable
    {
        #region Fields

        /// <summary>
        /// The Lazy comes from the composition container when the field is initialised; the
        /// browsing view model is only obtained on first access of Value, which AttachEventHandle
        /// triggers during construction.
        /// </summary>
        private readonly Lazy<IDeviceBrowsingViewModel> lazyDeviceBrowsingViewModel = CompositionHelper.Default.Container.GetExport<IDeviceBrowsingViewModel>();
        /// <summary>
        /// Binding to IsDeviceScanning of the current device view model; replaced on each
        /// current-device change and released in Dispose.
        /// </summary>
        private PropertyBinding<bool> controllerIsDeviceScanning;
        private DeviceItem deviceItem;
        /// <summary>
        /// Cached, formatted last-sync text; null or empty means the next read of LastSynced must
        /// look it up again.
        /// </summary>
        private string lastSynced;
        /// <summary>
        /// User-set gate that CanCommandExecute combines with device checks, so setting it true
        /// alone does not enable the command.
        /// </summary>
        private bool canCommandExecute = true;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Subscriptions are made before GetCurrentDeviceItem, so a device that is already selected
        /// is picked up directly and later changes arrive through the handler.
        /// </summary>
        public SyncViewModel()
            : base(string.Empty, false)
        {
            // OnAppShutdown is static, so this subscription keeps no reference to the instance.
            EntryPoint.AppShutdown += OnAppShutdown;
            AttachEventHandle();
            GetCurrentDeviceItem();
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets sync device item.
        /// </summary>
        public DeviceItem DeviceItem
        {
            get
            {
                return deviceItem;
            }

            private set
            {
                // Exchange swaps in the new item and returns the previous one so its handler can
                // be removed; handlers are attached and detached only for items that
                // SyncHelper.IsSyncSupported accepts.
                var oldItem = Interlocked.Exchange(ref deviceItem, value);

                if (SyncHelper.IsSyncSupported(oldItem))
                {
                    oldItem.PropertyChanged -= deviceItem_PropertyChanged;
                }

                if (SyncHelper.IsSyncSupported(value))
                {
                    value.PropertyChanged += deviceItem_PropertyChanged;
                }

                // Raised on every assignment, even when the same item is set again.
                ReportPropertyChanged("DeviceItem");
            }
        }

        /// <summary>
        /// Gets value indicating the visibility of Sync plugin.
        /// </summary>
        public Visibility SyncPluginVisibility
        {
            get
            {
                // Collapses the plugin UI when there is no device or the device is not
                // sync-capable.
                return SyncHelper.IsSyncSupported(DeviceItem) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public string LastSynced
        {
            get
            {
                // On an empty cache the getter returns the empty value at once and queues the
                // lookup on the dispatcher; the queued work stores the formatted date and raises
                // LastSynced so bindings read again and get the filled text.
                if (string.IsNullOrEmpty(lastSynced))
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                                   {
                                       var lastSync = GetLastSyncedDate();
                                       // MinValue means no date, as GetLastSyncedDate returns when
                                       // there is no device; the text stays empty and nothing is
                                       // raised, so each later read queues another lookup.
                                       if (lastSync == DateTime.MinValue)
                                       {
                                           lastSynced = string.Empty;
                                           return;
                                       }

                                       // The date is the only argument given to the resource
                                       // format string, formatted under the current culture.
                                       lastSynced = string.Format(
                                       CultureInfo.CurrentCulture,
                                       Strings.IDS_SYNCPLUGIN_SYNCVIEW_LASTSYNCED,
                                       lastSync);
                                       ReportPropertyChanged("LastSynced");
                                   }));
                }
                return lastSynced;
            }
        }

        /// <summary>
        ///  Can command execute
        /// </summary>
        public bool CanCommandExecute
        {
            // True only when the flag is set, a device is selected and it has at least one volume;
            // for example a device with VolumeCount 0 keeps the command disabled even after the
            // flag is set true.
            get { return canCommandExecute && deviceItem != null && deviceItem.VolumeCount > 0; }
            set
            {
                canCommandExecute = value;
                ReportPropertyChanged("CanCommandExecute");
                // The requery is queued on the dispatcher so WPF re-evaluates CanExecute,
                // including for the command built by CreateSyncCommand.
                Dispatcher.BeginInvoke(new Action(() => CommandManager.InvalidateRequerySuggested()));
            }
        }

        /// <summary>
        /// Gets or sets the last device sync setting
        /// </summary>
        public DeviceSyncSettingCategory LastDeviceSyncSetting { get; private set; }

        #endregion Properties

        #region ExportCommand Methods

        /// <summary>
        /// Call by ExportCommand.
        /// </summary>
        /// <param name="viewModel">The command’s view model.</param>
        /// <returns>
        /// Instance of command.
        /// </returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "viewModel", Justification = "This parameter is set to fulfill the ExportCommand property")]
        [ExportCommandCreator("CreateSyncCommand")]
        public ICommand CreateSyncCommand(ISelectionProvider viewModel)
        {
            // The viewModel argument is not used; CanExecute defers to CanCommandExecute, and
            // execution saves the current settings first so the sync starts with what was last
            // chosen.
            return new GenericCommand
                       {
                           CanExecuteCallback = e => { return CanCommandExecute; },
                           ExecuteCallback = e =>
                                                 {
                                                     Save();
                                                     StartSyncAndSetLastSyncStatus();
                                                 }
                       };
        }

        #endregion ExportCommand Methods

        #region Event handlers

        /// <summary>
        /// Handles the Exit event of the Current control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ExitEventArgs"/> instance containing the event data.</param>
        private void Current_Exit(object sender, ExitEventArgs e)
        {
            // Detaches the device manager handler when the application exits.
            DeviceManager.Instance.DeviceChanged -= DeviceManager_DeviceChanged;
        }

        /// <summary>
        /// Handles the DeviceChanged event of the DeviceManager.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="deviceChangedEventArgs">The <see cref="DeviceChangedEventArgs"/> instance containing the event data.</param>
        private void DeviceManager_DeviceChanged(object sender, Ellemex.DeviceMonitorLib.DeviceChangedEventArgs deviceChangedEventArgs)
        {
            // the device has been removed or charged only
            if (deviceChangedEventArgs.DeviceState == NMDevS_EVENT_TYPE.NMDevS_ET_REMOVE ||
                deviceChangedEventArgs.DeviceState == NMDevS_EVENT_TYPE.NMDevS_ET_FINALIZE)
            {
                // cancel
                if (!SyncFacade.Instance.IsSyncFinished)
                {
                    // Any unfinished sync is cancelled for the departing device's URI, whether or
                    // not it is the selected device.
                    SyncFacade.Instance.Cancel(deviceChangedEventArgs.DeviceUri);
                }
                // Busy is cleared only when the removed or finalized device is the one currently
                // selected.
                if (DeviceItem != null && deviceChangedEventArgs.DeviceUri.Equals(DeviceItem.DeviceUri) && SyncFacade.Instance.IsBusy)
                {
                    SyncFacade.Instance.IsBusy = false;
                }
            }

            // Enable the "Sync" button when a device is inserted
            // if devices supports sync functions
            if (deviceChangedEventArgs.DeviceState == NMDevS_EVENT_TYPE.NMDevS_ET_ATTACH)
            {
                // On attach the command is enabled unless a sync is still busy.
                CanCommandExecute = !SyncFacade.Instance.IsBusy;
                ReportPropertyChanged("CanCommandExecute");
            }
        }

        /// <summary>
        /// Shared by SyncFacade and BackupRestoreOperator, so a matching property name from either
        /// source triggers the update, yet the state read is always SyncFacade's.
        /// </summary>
        private void SyncFacade_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSyncFinished")
            {
                if (SyncFacade.Instance.IsSyncFinished)
                {
                    // Refreshes the list of items still needing sync once a sync completes, before
                    // IsExistItemNeedToSync is read below.
                    SyncManager.Instance.UpdateNeed2SyncList();
                }

                // When idle and finished, the cached date is cleared so the next LastSynced read
                // fetches the new time, and the command is enabled only when IsExistItemNeedToSync
                // is false.
                if (!SyncFacade.Instance.IsBusy && SyncFacade.Instance.IsSyncFinished)
                {
                    lastSynced = string.Empty;
                    ReportPropertyChanged("LastSynced");
                    CanCommandExecute = !SyncManager.Instance.IsExistItemNeedToSync;
                }
            }
            else if (e.PropertyName == "IsBusy")
            {
                // Enable the sync button only when there is an item need to sync.
                if (!SyncFacade.Instance.IsBusy && SyncFacade.Instance.IsSyncFinished)
                {
                    lastSynced = string.Empty;
                    ReportPropertyChanged("LastSynced");
                    CanCommandExecute = !SyncManager.Instance.IsExistItemNeedToSync;
                }
                else
                {
                    // Any other state, busy or not finished, disables the command.
                    CanCommandExecute = false;
                }
            }
        }

        /// <summary>
        /// Handles the CurrentDeviceItemChanged event of the DeviceBrowsingViewModel.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void DeviceBrowsingViewModel_CurrentDeviceItemChanged(object sender, EventArgs e)
        {
            // With no current device in the browser, the previous DeviceItem and binding are left
            // as they are.
            if (lazyDeviceBrowsingViewModel.Value.CurrentDeviceItemViewModel == null)
            {
                return;
            }

            DeviceItem = lazyDeviceBrowsingViewModel.Value.CurrentDeviceItemViewModel.Device;

            // Tracks IsDeviceScanning of the newly current device so scanning changes re-raise
            // CanCommandExecute.
            controllerIsDeviceScanning = new PropertyBinding<bool>(
                        lazyDeviceBrowsingViewModel.Value.CurrentDeviceItemViewModel,
                        "IsDeviceScanning");

            controllerIsDeviceScanning.ValueChanged += controllerIsDeviceScanning_ValueChanged;

            // Clearing the cache makes the next LastSynced read look up the date for the new
            // device.
            lastSynced = string.Empty;
            ReportPropertyChanged("LastSynced");
            ReportPropertyChanged("SyncPluginVisibility");
            ReportPropertyChanged("CanCommandExecute");

            // The command stays disabled while a sync or a backup/restore runs; otherwise the same
            // IsExistItemNeedToSync rule as after a finished sync applies.
            if (SyncFacade.Instance.IsBusy || BackupRestoreOperator.Instance.IsBackupRestoreBusy)
            {
                CanCommandExecute = false;
            }
            else
            {
                CanCommandExecute = !SyncManager.Instance.IsExistItemNeedToSync;
            }
        }

        /// <summary>
        /// Handles the ValueChanged event of the controllerIsDeviceScanning.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs{T}"/> instance containing the event data.</param>
        private void controllerIsDeviceScanning_ValueChanged(object sender, PropertyChangedEventArgs<bool> e)
        {
            // Only re-raises the notification so bindings and CanExecute read the getter again.
            ReportPropertyChanged("CanCommandExecute");
        }

        /// <summary>
        /// Handles the PropertyChanged event of the deviceItem.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void deviceItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a Volumes change re-raises CanCommandExecute, whose getter reads VolumeCount.
            if (e.PropertyName == "Volumes")
            {
                ReportPropertyChanged("CanCommandExecute");
            }
        }
        #endregion Event handlers

        #region Methods

        /// <summary>
        /// Starts the sync and sets the last sync status.
        /// </summary>
        private void StartSyncAndSetLastSyncStatus()
        {
            // Reached only if the command runs with no device; CanExecute normally prevents this
            // because CanCommandExecute requires a device.
            if (DeviceItem == null)
            {
                throw new InvalidOperationException("DeviceItem");
            }

            SyncProgressViewModel.Instance.AddToProgressInfoView();

            // The folder path has to be absolute, or the Uri constructor throws
            // UriFormatException.
            var syncFolderPath = SetupDialogViewModel.GetSyncFolderPath();
            SyncFacade.Instance.SyncUPFolderUri = new Uri(syncFolderPath);

            // Needs LastDeviceSyncSetting built by Load; its checked and unchecked external
            // playlists are passed along with the device.
            SyncManager.Instance.StartToSync(DeviceItem, LastDeviceSyncSetting.CheckedExternalPlaylists, LastDeviceSyncSetting.UncheckedExternalPlaylists);
        }

        /// <summary>
        /// Attaches the event handle.
        /// </summary>
        private void AttachEventHandle()
        {
            lazyDeviceBrowsingViewModel.Value.CurrentDeviceItemChanged += DeviceBrowsingViewModel_CurrentDeviceItemChanged;

            SyncFacade.Instance.PropertyChanged += SyncFacade_PropertyChanged;

            // BackupRestoreOperator notifications go through the same handler, so a busy or
            // finished change there recomputes the command state from SyncFacade's flags.
            BackupRestoreOperator.Instance.PropertyChanged += SyncFacade_PropertyChanged;

            // attach device event
            Application.Current.Exit += Current_Exit;
            // Device attach, remove and finalize events drive cancellation and command enabling in
            // DeviceManager_DeviceChanged.
            DeviceManager.Instance.DeviceChanged += DeviceManager_DeviceChanged;

        }

        /// <summary>
        /// Gets the current device item.
        /// </summary>
        private void GetCurrentDeviceItem()
        {
            // Get current device item
            if (lazyDeviceBrowsingViewModel.Value.CurrentDeviceItemViewModel != null)
            {
                // initialize; get a sync item
                var currentDeviceId = lazyDeviceBrowsingViewModel.Value.CurrentDeviceItemViewModel.DeviceId;

                // Matches by DeviceId among connected devices; with no match DeviceItem becomes
                // null, which hides the plugin and disables the command.
                DeviceItem = DeviceManager.Instance.ConnectedDevices.FirstOrDefault(item => item.DeviceId == currentDeviceId);
            }
        }

        /// <summary>
        /// Handles the Shutdown event of the current App.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private static void OnAppShutdown(object sender, EventArgs args)
        {
            // A running sync is cancelled before both media library task schedulers stop and the
            // sync adapter is disposed, in that order.
            if (SyncFacade.Instance.IsBusy)
            {
                SyncFacade.Instance.Cancel();
            }

            MediaLibraries.LocalLibrary.TaskScheduler.Shutdown();
            MediaLibraries.DeviceLibrary.TaskScheduler.Shutdown();

            DeviceSync.SyncMediaLibraryAdapter.Instance.Dispose();
        }

        /// <summary>
        /// Gets the last sync time.
        /// </summary>
        /// <returns>
        /// DateTime the last sync'd time.
        /// </returns>
        private DateTime GetLastSyncedDate()
        {
            // Without a device there is no date, and MinValue tells LastSynced to leave the text
            // empty.
            if (deviceItem == null)
            {
                return DateTime.MinValue;
            }

            // A new data service keyed by the device id is built for each lookup.
            SyncSettingDataService dataService = new SyncSettingDataService(DeviceItem.DeviceId);
            return dataService.GetLastSyncedByDeviceId();
        }

        public void Load()
        {
            // Builds a fresh settings category for the current DeviceItem as it stands, loads it
            // and notifies bindings.
            LastDeviceSyncSetting = new DeviceSyncSettingCategory(DeviceItem);
            LastDeviceSyncSetting.Load();
            ReportPropertyChanged("LastDeviceSyncSetting");
        }

        public void Save()
        {
            var syncCategory = LastDeviceSyncSetting;
            // Nothing is saved until Load has created the category.
            if (syncCategory != null)
            {
                syncCategory.Save();
            }
        }
        #endregion Methods

        #region IDisposable methods

        /// <summary>
        /// Event handlers are removed only when disposing is true, while the scanning binding is
        /// released either way; Dispose() always passes true.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                lazyDeviceBrowsingViewModel.Value.CurrentDeviceItemChanged -= DeviceBrowsingViewModel_CurrentDeviceItemChanged;

                DeviceSync.SyncFacade.Instance.PropertyChanged -= SyncFacade_PropertyChanged;
                BackupRestoreOperator.Instance.PropertyChanged -= SyncFacade_PropertyChanged;
            }

            if (controllerIsDeviceScanning != null)
            {
                controllerIsDeviceScanning.ValueChanged -= controllerIsDeviceScanning_ValueChanged;
                controllerIsDeviceScanning.Dispose();
                controllerIsDeviceScanning = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable methods
    }

}
