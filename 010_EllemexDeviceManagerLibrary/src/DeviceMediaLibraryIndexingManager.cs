/*
 * Indexes attached devices into the device media library, one device at a time. Devices wait in a
 * queue. The first one queued gets a file-scanner task and a thumbnail-extraction task for each
 * volume that has a drive name, followed by a single cleanup task. When the file-scanner task for
 * its last pending volume completes, the device leaves the queue and the next device's volumes are
 * scheduled. File-change events from a device file monitor become update, rename or delete tasks
 * on connected drives. StopScanningOnDevice cancels scanning tasks and marks the device, so the
 * completion handler removes that device instead of the queue head.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ellemex.DeviceMonitorLib;
using Ellemex.FileScannerLib;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.SmmBasics;
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;
using Elnolin.Sdk.Properties;
using Ellemex.Framework.MediaLibrary.Helper;
using Elnolin.IndexingManager;
using Trace = System.Diagnostics.Trace;

namespace Ellemex.DeviceManagerLibrary
{
    /// <summary>
    /// Simple mutable pair of a translation string and an integer score; nothing else in this file
    /// reads or writes it.
    /// </summary>
    public sealed class TranslationAndScore
    {
        public string Translation { get; set; }
        public int Score { get; set; }

    }
    public class DeviceMediaLibraryIndexingManager : IndexingManagerBase
    {
        #region Singleton

        /// <summary>
        /// Built once in the static constructor, so the monitor's dispatcher belongs to whichever
        /// thread first touches this type.
        /// </summary>
        private static readonly DeviceMediaLibraryIndexingManager instance;

        public static DeviceMediaLibraryIndexingManager Instance
        {
            get { return instance; }
        }

        #endregion

        /// <summary>
        /// Every Invoke, BeginInvoke and task in this class goes through the device library
        /// adapter.
        /// </summary>
        protected override LibraryAdapter LibraryAdapter
        {
            get { return MediaLibraries.DeviceLibrary; }
        }

        /// <summary>
        /// Every device passed to StartScanning(DeviceItem); StartScanning() re-queues all of them,
        /// and only StopScanningAndRemoveDevice takes one out.
        /// </summary>
        private readonly List<DeviceItem> devices = new List<DeviceItem>();
        /// <summary>
        /// Queue of devices waiting to be indexed; the head is the device being scanned. It is
        /// locked because CheckIfDeviceIsInScan may read it from other threads.
        /// </summary>
        private readonly List<DeviceItem> devicesToScan = new List<DeviceItem>();
        /// <summary>
        /// Volume URIs whose file-scanner tasks have been scheduled but not completed; once it
        /// empties, the current device is finished.
        /// </summary>
        private readonly List<Uri> volumesUri = new List<Uri>();
        private readonly Ellemex.DeviceMonitorLib.DeviceFileMonitor deviceFileMonitor;
        /// <summary>
        /// Device stopped through StopScanningOnDevice; when set, OnTaskCompleted removes this
        /// device instead of the queue head.
        /// </summary>
        private DeviceItem scanningDevice;

        static DeviceMediaLibraryIndexingManager()
        {
            instance = new DeviceMediaLibraryIndexingManager();
            EvdaZa.Diagnostics.Trace.SetMark(typeof(DeviceMediaLibraryIndexingManager).FullName + " (.cctor)");
        }

        private DeviceMediaLibraryIndexingManager()
        {
            EvdaZa.Diagnostics.Trace.SetMark(GetType().FullName + " (.ctor)");

            // Dispatcher.CurrentDispatcher binds the monitor to the constructing thread's
            // dispatcher, creating one if that thread has none.
            deviceFileMonitor = new DeviceFileMonitor(System.Windows.Threading.Dispatcher.CurrentDispatcher);
            deviceFileMonitor.FileChanged += fileMonitor_ItemsChanged;
        }

        /// <summary>
        /// Full restart: cancels running work, forgets queued devices and pending volumes, then
        /// queues every known device again. Only the first queued device is scheduled here; the
        /// others wait for OnTaskCompleted.
        /// </summary>
        public override void StartScanning()
        {
            StopScanning();

            lock (devicesToScan)
            {
                devicesToScan.Clear();
            }
            volumesUri.Clear();
            scanningDevice = null;

            foreach (var device in devices)
            {
                StartScanning(device);
            }
        }

        /// <summary>
        /// Registers the device once, then queues it on the library adapter. A device is queued
        /// only if a volume has a drive name and scanner settings exist. Example: empty queue, add
        /// A, count 1, so A is scheduled; then add B, count 2, so B waits.
        /// </summary>
        public void StartScanning(DeviceItem device)
        {
            if (device == null) throw new ArgumentNullException("device");

            if (devices.Contains(device) == false)
            {
                devices.Add(device);
            }

            try
            {
                // Volumes whose URI yields no drive name are dropped. If none remain, the device
                // stays in devices but is never queued.
                var volumes =
                    device.Volumes.Where(
                        volume => string.IsNullOrEmpty(LibraryPathHelper.GetDriveNamePart(volume.Uri)) == false).
                        Select(volume => volume.Uri).ToList();


                LibraryAdapter.Invoke(
                    () =>
                    {
                        if (volumes.Any())
                        {

                            var settings = FileScannerSettings;
                            // With no scanner settings, the device is silently not queued.
                            if (settings == null)
                                return;

                            lock (devicesToScan)
                            {
                                devicesToScan.Add(device);
                            }

                            // The count is checked after the add, so only a device that lands in
                            // an empty queue starts tasks immediately.
                            if (devicesToScan.Count <= 1)
                                ScheduleTask(volumes, device.IsSlowDevice, settings);
                        }
                    }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception e)
            {
                // Only SMM COM and IO-related failures are swallowed and reported through
                // Trace.Fail; anything else propagates to the caller.
                if (!e.IsSmmComException() && !e.IsIORelatedException())
                    throw;

                Trace.Fail("StartScanning:" + e.Message);
            }
        }

        /// <summary>
        /// Runs asynchronously on the library adapter. For each volume with a drive name, it
        /// records the URI, forces the drive into the library, and starts a scanner task and then a
        /// thumbnail task. A volume whose drive-name lookup fails is not recorded, so its
        /// completion is never waited for.
        /// </summary>
        private void ScheduleTask(IList<Uri> volumes, bool isSlowDevice, FileScannerSettings settings)
        {
            LibraryAdapter.BeginInvoke(
                mediaLibrary =>
                {
                    // count is the chunk size of each transaction during thumbnail extraction
                    int count = Elnolin.Sdk.Properties.CommonSettings.Instance.DeviceChunkSize;

                    // queue tasks
                    foreach (var volume in volumes)
                    {
                        // Stays empty when a tolerated lookup failure occurs, which makes the
                        // check below skip the volume.
                        var driveName = string.Empty;
                        try
                        {
                            driveName = LibraryPathHelper.GetDriveNamePart(volume);
                        }
                        catch (Exception e)
                        {
                            if (!e.IsSmmComException() && !e.IsIORelatedException())
                                throw;

                            Trace.Fail("ScheduleTask, failed to get the drive name:" + e.Message);
                        }

                        if (!string.IsNullOrEmpty(driveName))
                        {
                            // Recorded before the task starts so OnTaskCompleted can match the
                            // task's RootFolder against it.
                            volumesUri.Add(volume);

                            // force create the drive
                            var drive = mediaLibrary.ForceDrive(driveName);
                            // The slow-device flag is set on the drive before either task is
                            // created with it.
                            drive.IsSlowDevice = isSlowDevice;

                            var scanningTask = new FileScannerTask(LibraryAdapter, drive, volume, GenericFileSystem.Instance, settings);
                            StartTask(scanningTask);

                            //
                            // whether to start thumbnail extraction upgrading
                            //
                            LibraryAdapter.SmmThumbnailUpgrade(SmmComponents.GlobalThumbnailProvider);

                            var thumbExtractionTask = new ThumbnailExtractionTask(LibraryAdapter, GenericFileSystem.Instance, drive, count);
                            StartTask(thumbExtractionTask);
                        }
                    }

                    // Started once per call, even when no volume produced a drive.
                    StartTask(new CleanupTask(LibraryAdapter, LocalFileSystem.Instance));
                });
        }

        /// <summary>
        /// Returns true when any queued device, including the one being scanned, has a DeviceUri
        /// equal to the argument. A null argument returns false, and null entries or entries
        /// without a URI are skipped.
        /// </summary>
        public bool CheckIfDeviceIsInScan(Uri deviceUri)
        {
            if (deviceUri == null)
                return false;
            lock (devicesToScan)
            {
                foreach (var item in devicesToScan)
                {
                    if (item == null)
                        continue;
                    if (item.DeviceUri == null)
                        continue;
                    if (deviceUri.Equals(item.DeviceUri))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only file-scanner tasks matter here. Example: device A has volumes X and Y. X completes,
        /// Y is still pending, nothing else happens. Y completes, the pending list is empty, A is
        /// dequeued and the new head's volumes are scheduled.
        /// </summary>
        protected override void OnTaskCompleted(Task task)
        {
            base.OnTaskCompleted(task);
            var fileScannerTask = task as FileScannerTask;
            if (fileScannerTask != null)
            {
                // Uri's == compares by value, so a RootFolder equal to a recorded volume matches
                // even if it is a different instance.
                if (volumesUri.Any() && volumesUri.Any(volume => volume == fileScannerTask.RootFolder))
                {
                    volumesUri.Remove(fileScannerTask.RootFolder);

                    if (!volumesUri.Any() && devicesToScan.Any())
                    {
                        lock (devicesToScan)
                        {
                            // A stopped device is removed wherever it sits in the queue and the
                            // marker is cleared; otherwise the head, assumed to be the finished
                            // device, is removed.
                            if (scanningDevice != null)
                            {
                                if (devicesToScan.Contains(scanningDevice))
                                    devicesToScan.Remove(scanningDevice);

                                scanningDevice = null;
                            }
                            else
                            {
                                devicesToScan.RemoveAt(0);
                            }
                        }

                        if (devicesToScan.Count > 0)
                        {
                            var settings = FileScannerSettings;
                            // These volumes are not pre-filtered by drive name as in
                            // StartScanning; ScheduleTask skips the ones without one. If there are
                            // no volumes or settings are null, nothing is scheduled here.
                            var volumes = devicesToScan[0].Volumes.Select(item => item.Uri).ToArray();
                            if (volumes.Count() > 0 && settings != null)
                            {
                                ScheduleTask(volumes, devicesToScan[0].IsSlowDevice, settings);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the device and removes from the scheduler every active ScanningTask whose drive
        /// name equals the AbsoluteUri of one of the device's volumes. It does not touch the
        /// devices list or the queue directly.
        /// </summary>
        public void StopScanningOnDevice(DeviceItem device)
        {
            if (device == null)
                throw new ArgumentNullException("device");

            scanningDevice = device;

            var volumes = device.Volumes;
            var toCancel = ActiveTasks.OfType<ScanningTask>().Where(
                task => task.Drive != null &&
                        volumes.Any(volume => volume.Uri.AbsoluteUri == task.Drive.DriveName));

            foreach (var task in toCancel)
            {
                LibraryAdapter.TaskScheduler.Remove(task);
            }
        }

        /// <summary>
        /// Also forgets the device, so a later StartScanning() will not queue it again.
        /// </summary>
        public void StopScanningAndRemoveDevice(DeviceItem device)
        {
            StopScanningOnDevice(device);
            devices.Remove(device);
        }

        /// <summary>
        /// Handles monitor events on the library adapter. Changed files are grouped by drive and
        /// then by event type, and each group becomes one task. Changes on drives that are not
        /// connected in the library are dropped.
        /// </summary>
        private void fileMonitor_ItemsChanged(object source, Ellemex.DeviceMonitorLib.DeviceFileMonitorEventArgs e)
        {
            LibraryAdapter.BeginInvoke(
                mediaLibrary =>
                {
                    // count is the chunk size of each transaction during thumbnail extraction
                    int count = Elnolin.Sdk.Properties.CommonSettings.Instance.DeviceChunkSize;

                    // queue tasks
                    try
                    {
                        var fileSystemAdapter = GenericFileSystem.Instance;

                        // scan each group
                        var groups = e.DeviceFileChangedEventArgs.GroupBy(
                            item =>
                            {
                                // Uses the drive name supplied with the event when present;
                                // otherwise derives it from the file path.
                                return string.IsNullOrEmpty(item.DriveName)
                                            ? LibraryPathHelper.GetDriveNamePart(new Uri(item.FilePath))
                                            : item.DriveName;
                            });

                        foreach (var group in groups)
                        {
                            var drive = mediaLibrary.FindConnectedDrive(group.Key);
                            if (drive != null)
                            {
                                var pairs = group.GroupBy(item => item.FileState);

                                foreach (var pair in pairs)
                                {
                                    switch (pair.Key)
                                    {
                                        // Both creation and write-close start an update task
                                        // followed by a thumbnail extraction for that drive.
                                        case DeviceConnectorLib.NMDevS_EVENT_TYPE.NMDevS_ET_FILE_CREATE:
                                        case DeviceConnectorLib.NMDevS_EVENT_TYPE.NMDevS_ET_FILE_WRITE_CLOSE:
                                            StartTask(
                                                new UpdateFilesTask(LibraryAdapter, fileSystemAdapter, drive, pair.Select(item => new FileUpdateInfo(drive, new Uri(item.FilePath))),
                                                                    FileScannerSettings));

                                            StartTask(new ThumbnailExtractionTask(LibraryAdapter, fileSystemAdapter, drive, count));
                                            break;

                                        case DeviceConnectorLib.NMDevS_EVENT_TYPE.NMDevS_ET_FILE_RENAME:
                                            // check for empty or null new file path
                                            var emptyFilePath = pair.Where(item => !string.IsNullOrEmpty(item.NewFilePath));
                                            var list = emptyFilePath.Select(item => new FileUpdateInfo(drive, new Uri(item.NewFilePath), new Uri(item.FilePath)));
                                            StartTask(new RenameEntriesTask(LibraryAdapter, fileSystemAdapter, drive, list));
                                            break;

                                        case DeviceConnectorLib.NMDevS_EVENT_TYPE.NMDevS_ET_FILE_DELETE:
                                            StartTask(new DeleteEntriesTask(LibraryAdapter, fileSystemAdapter, drive, pair.Select(item => new FileUpdateInfo(drive, new Uri(item.FilePath))))
                                                      );
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Same tolerance as elsewhere: SMM COM and IO failures, including a bad
                        // path while grouping, are traced and the whole batch is abandoned.
                        if (!ex.IsSmmComException() && !ex.IsIORelatedException())
                            throw;

                        Trace.Fail("fileMonitor_ItemsChanged, failed to get drive name:" + ex.Message);
                    }
                });
        }
    }
}
