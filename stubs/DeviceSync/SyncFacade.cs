// Stand-in for the suite's device sync engine (DeviceSync), which the first commit lacks.
// SyncFacade: the sync engine's one entry. Execute queues a run for a device: its items are the
// playlists to sync (those checked in the run and those the device's sync settings keep checked);
// the run goes through them on a worker thread, counts them and keeps a message per item that did
// not sync, reporting each change by PropertyChanged (TotalSyncItemCount, HandledItemCount, IsBusy)
// and the end by IsSyncFinished. The native transfer engine is not here, so no device is
// reachable: every item ends Cancelled, as the items of a removed device do. Cancel stops the run
// (SyncEngineHelper.IsCanceled); the items not yet handled end Cancelled.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Ellemex.DeviceManagerLibrary;
using Elnolin.Sdk.ViewModels;
using SyncLibrary;
using SyncLibrary.Framework;

namespace DeviceSync
{
    public sealed class SyncFacade : INotifyPropertyChanged
    {
        private static readonly SyncFacade instance = new SyncFacade();
        private readonly List<SyncItemRunCompletedEventArgs> messages = new List<SyncItemRunCompletedEventArgs>();
        private bool isBusy;
        private DeviceItem runningDevice;

        private SyncFacade()
        {
            IsSyncFinished = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public static SyncFacade Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Asked before items are deleted from the device; true allows the deletion.
        /// </summary>
        public Func<ManualResetEvent, bool> DeleteConfirm { get; set; }

        /// <summary>
        /// Asked before an item is transferred; false skips it.
        /// </summary>
        public Func<object, bool> ItemTransferConfirm { get; set; }

        /// <summary>
        /// The PC folder that items synced up from the device go to.
        /// </summary>
        public Uri SyncUPFolderUri { get; set; }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                ReportPropertyChanged("IsBusy");
            }
        }

        public bool IsSyncFinished { get; private set; }

        public int TotalSyncItemCount { get; private set; }

        public int HandledItemCount { get; private set; }

        public int SuccessItemsCount { get; private set; }

        public int FailItemsCount { get; private set; }

        public IList<SyncItemRunCompletedEventArgs> Messages
        {
            get { return messages; }
        }

        public void Execute(DeviceItem device, IEnumerable<IPlaylistViewModel> checkedPlaylists, IEnumerable<IPlaylistViewModel> uncheckedPlaylists)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            var items = new SyncSettingDataService(device.DeviceId).CheckedPlaylistNames
                .Concat((checkedPlaylists ?? Enumerable.Empty<IPlaylistViewModel>()).Select(playlist => playlist.PlaylistName))
                .Distinct()
                .ToList();

            runningDevice = device;
            SyncEngineHelper.Instance.IsCanceled = false;
            messages.Clear();
            HandledItemCount = SuccessItemsCount = FailItemsCount = 0;
            // Only the end is reported as "IsSyncFinished" (its listeners take it for the end); the
            // start is reported by IsBusy.
            IsSyncFinished = false;
            IsBusy = true;
            TotalSyncItemCount = items.Count;
            ReportPropertyChanged("TotalSyncItemCount");

            var worker = new Thread(() => Run(items)) { IsBackground = true, Name = "SyncFacade" };
            worker.Start();
        }

        public void Cancel()
        {
            if (!IsSyncFinished)
            {
                SyncEngineHelper.Instance.IsCanceled = true;
                ReportPropertyChanged("IsCanceled");
            }
        }

        public void Cancel(Uri deviceUri)
        {
            var device = runningDevice;
            if (device != null && device.DeviceUri == deviceUri)
            {
                Cancel();
            }
        }

        private void Run(IList<string> items)
        {
            foreach (var item in items)
            {
                // No device is reachable without the transfer engine, and a cancelled run ends its
                // remaining items the same way.
                messages.Add(new SyncItemRunCompletedEventArgs(item, SyncItemOperationResult.Cancelled));
                FailItemsCount++;
                HandledItemCount++;
                ReportPropertyChanged("HandledItemCount");
            }

            runningDevice = null;
            IsBusy = false;
            IsSyncFinished = true;
            ReportPropertyChanged("IsSyncFinished");
        }

        private void ReportPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
