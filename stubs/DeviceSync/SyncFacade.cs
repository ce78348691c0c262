// Stand-in for the suite's device sync engine (DeviceSync), which the first commit lacks.
// SyncFacade: the sync engine's one entry. Execute runs a sync of a device on a worker thread: its
// items are the files of the local library's playlists that the device syncs (those its sync
// settings keep checked, by id or name, and the sidebar playlists checked in the run, by name).
// For each item ItemTransferConfirm is asked (false: the item is skipped); the file is then copied
// into the folder of its media kind on the device's current volume (a mass-storage volume, a folder
// of this machine; the native transfer engine that reaches other devices and transcodes is not
// here). Each copy made is recorded in the device's sync settings; the recorded copies of the
// playlists not checked (the library's other normal playlists, and the sidebar playlists unchecked
// in the run) are deleted when DeleteConfirm allows it (asked on the thread that started the sync,
// with the run's cancel event); a file that it did not copy stays. The counts and a
// message per item that did not sync are reported by PropertyChanged (TotalSyncItemCount,
// HandledItemCount, IsBusy), the end by IsSyncFinished, after the device's sync time is kept.
// Cancel stops the run (SyncEngineHelper.IsCanceled): the items not yet handled end Cancelled.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using Ellemex.DeviceManagerLibrary;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmBasics;
using Elnolin.Sdk.ViewModels;
using SyncLibrary;
using SyncLibrary.Framework;
using File = System.IO.File;

namespace DeviceSync
{
    public sealed class SyncFacade : INotifyPropertyChanged
    {
        private static readonly SyncFacade instance = new SyncFacade();
        private readonly List<SyncItemRunCompletedEventArgs> messages = new List<SyncItemRunCompletedEventArgs>();
        private readonly ManualResetEvent canceled = new ManualResetEvent(false);
        private bool isBusy;
        private DeviceItem runningDevice;
        private SynchronizationContext startingContext;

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
            var settings = new SyncSettingDataService(device.DeviceId);
            var checkedIds = settings.CheckedPlaylistIds.ToList();
            var checkedNames = settings.CheckedPlaylistNames.Concat(GetNames(checkedPlaylists)).ToList();
            var uncheckedNames = GetNames(uncheckedPlaylists).ToList();

            // The next runs of the queue start from the worker; the confirmations keep the thread
            // the first one came from (the UI).
            startingContext = SynchronizationContext.Current ?? startingContext;
            runningDevice = device;
            SyncEngineHelper.Instance.IsCanceled = false;
            canceled.Reset();
            messages.Clear();
            TotalSyncItemCount = HandledItemCount = SuccessItemsCount = FailItemsCount = 0;
            // Only the end is reported as "IsSyncFinished" (its listeners take it for the end); the
            // start is reported by IsBusy.
            IsSyncFinished = false;
            IsBusy = true;

            var worker = new Thread(() => Run(device, settings, checkedIds, checkedNames, uncheckedNames)) { IsBackground = true, Name = "SyncFacade" };
            worker.Start();
        }

        public void Cancel()
        {
            if (!IsSyncFinished)
            {
                SyncEngineHelper.Instance.IsCanceled = true;
                canceled.Set();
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

        private void Run(DeviceItem device, SyncSettingDataService settings, IList<long> checkedIds, IList<string> checkedNames, IList<string> uncheckedNames)
        {
            Func<Playlist, bool> isChecked = playlist => checkedIds.Contains(playlist.PKPlaylist) || checkedNames.Contains(playlist.Name);
            var items = GetItems(isChecked);
            TotalSyncItemCount = items.Count;
            ReportPropertyChanged("TotalSyncItemCount");

            var made = new HashSet<string>(settings.Copies);
            var copies = new List<string>();
            foreach (var item in items)
            {
                SyncItemOperationResult? result = SyncItemOperationResult.Cancelled;
                if (!SyncEngineHelper.Instance.IsCanceled)
                {
                    var confirm = ItemTransferConfirm;
                    result = confirm != null && !confirm(item) ? SyncItemOperationResult.Skip : Transfer(device, item, copies);
                }

                if (result == null)
                {
                    SuccessItemsCount++;
                }
                else
                {
                    messages.Add(new SyncItemRunCompletedEventArgs(item.SourceUri.LocalPath, result.Value));
                    FailItemsCount++;
                }

                HandledItemCount++;
                ReportPropertyChanged("HandledItemCount");
            }

            made.UnionWith(copies);
            if (!SyncEngineHelper.Instance.IsCanceled)
            {
                DeleteUncheckedCopies(device, copies, made, GetItems(playlist => (playlist.PlaylistType == PlaylistType.Normal && !isChecked(playlist)) || uncheckedNames.Contains(playlist.Name)));
                settings.SaveLastSynced(DateTime.Now);
            }

            settings.SaveCopies(made);

            runningDevice = null;
            IsBusy = false;
            IsSyncFinished = true;
            ReportPropertyChanged("IsSyncFinished");
        }

        private static IEnumerable<string> GetNames(IEnumerable<IPlaylistViewModel> playlists)
        {
            return (playlists ?? Enumerable.Empty<IPlaylistViewModel>()).Select(playlist => playlist.PlaylistName);
        }

        /// <summary>
        /// The files of the local library's playlists that match, each once.
        /// </summary>
        private static IList<SyncMediaItem> GetItems(Func<Playlist, bool> isPlaylistTaken)
        {
            return MediaLibraries.LocalLibrary.Invoke(library =>
            {
                var playlistIds = library.Entities.Playlist.Where(isPlaylistTaken).Select(playlist => playlist.PKPlaylist).ToList();
                var fileIds = library.Entities.PlaylistFile.Where(entry => playlistIds.Contains(entry.FKPlaylist)).Select(entry => entry.FKFile).Distinct().ToList();
                return library.Entities.File.Where(file => fileIds.Contains(file.PKFile)).ToList()
                    .Where(file => file.Uri != null)
                    .Select(file => new SyncMediaItem(file.Uri, file.FileName + file.Extension, file.MediaKind))
                    .ToList();
            });
        }

        /// <summary>
        /// Copies the item into its folder on the device; null when it is there, otherwise why not.
        /// </summary>
        private static SyncItemOperationResult? Transfer(DeviceItem device, SyncMediaItem item, ICollection<string> copies)
        {
            if (!File.Exists(item.SourceUri.LocalPath))
            {
                return SyncItemOperationResult.FileNotFound;
            }

            try
            {
                string target = GetDevicePath(device, item);
                if (target == null)
                {
                    return SyncItemOperationResult.AccessDenied;
                }

                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(item.SourceUri.LocalPath, target, true);
                copies.Add(target);
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return SyncItemOperationResult.AccessDenied;
            }
            catch (Exception e)
            {
                if (!(e is IOException) && !(e is ArgumentException))
                {
                    throw;
                }

                return SyncItemOperationResult.Error;
            }
        }

        /// <summary>
        /// Where the item goes on the device's current volume: the device database's folder for its
        /// kind (or the default one) as a local path; null when the device has no writable volume
        /// that is a local path.
        /// </summary>
        private static string GetDevicePath(DeviceItem device, SyncMediaItem item)
        {
            Uri folder = DeviceDBHelper.QueryStoragePath(device, null, item.MediaKind);
            if (folder != null && !folder.IsFile)
            {
                folder = VolumeIdPathMapper.TranslateToFileUri(folder);
            }

            return folder == null ? null : Path.Combine(folder.LocalPath, item.FileName);
        }

        private void DeleteUncheckedCopies(DeviceItem device, ICollection<string> copies, ICollection<string> made, IEnumerable<SyncMediaItem> uncheckedItems)
        {
            var targets = new List<string>();
            foreach (var item in uncheckedItems)
            {
                try
                {
                    string target = GetDevicePath(device, item);
                    if (target != null && !copies.Contains(target) && made.Contains(target) && File.Exists(target))
                    {
                        targets.Add(target);
                    }
                }
                catch (ArgumentException)
                {
                    // A device without volumes, or a kind that has no folder on a device.
                }
            }

            if (targets.Count == 0 || !AskDeleteConfirm())
            {
                return;
            }

            foreach (var target in targets)
            {
                try
                {
                    File.Delete(target);
                    made.Remove(target);
                }
                catch (Exception e)
                {
                    if (!(e is IOException) && !(e is UnauthorizedAccessException))
                    {
                        throw;
                    }

                    messages.Add(new SyncItemRunCompletedEventArgs(target, SyncItemOperationResult.Error));
                }
            }
        }

        /// <summary>
        /// Nothing is deleted unless DeleteConfirm allows it.
        /// </summary>
        private bool AskDeleteConfirm()
        {
            var confirm = DeleteConfirm;
            var context = startingContext;
            bool allowed = false;
            if (confirm != null && context != null)
            {
                context.Send(state => allowed = confirm(canceled), null);
            }
            else if (confirm != null)
            {
                allowed = confirm(canceled);
            }

            return allowed;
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
