using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using DeviceSync;
using Ellemex.DeviceManagerLibrary;
using Ellemex.DeviceMonitorLib;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Elnolin.DeviceOperations;
using SyncLibrary;
using Xunit;
using File = Ellemex.Framework.MediaLibrary.File;

namespace Suite.Tests.P055
{
    public class SyncTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "p055-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        // The library's files and the playlists that hold them (the media library keeps no way to
        // add playlists: they go into its rows directly).
        private long AddPlaylist(string name, params string[] files)
        {
            string folderName = Path.Combine(dir, "library") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folderName);
            long id = 0;
            MediaLibraries.LocalLibrary.Invoke(library =>
            {
                var folder = library.ForceFolder(library.FindConnectedDrive(Path.GetPathRoot(dir).TrimEnd(Path.DirectorySeparatorChar)), folderName.Substring(Path.GetPathRoot(dir).Length - 1));
                var rows = files.Select(file => File.CreateFile(0, 0, Path.GetFileNameWithoutExtension(file), Path.GetExtension(file), 3, DateTime.Now, DateTime.Now,
                    file.EndsWith(".mp3") ? "Music" : "Picture", null, Guid.NewGuid().ToString(), DateTime.Now)).ToArray();
                foreach (var row in rows)
                {
                    System.IO.File.WriteAllBytes(folderName + row.FileName + row.Extension, new byte[3]);
                    row.Folder = folder;
                    library.Entities.AddToFile(row);
                }
                library.Save();
                var playlist = new Playlist { Name = name };
                Rows(library.Entities, "playlists").Add(playlist);
                library.Save();
                id = playlist.PKPlaylist;
                foreach (var row in rows)
                    Rows(library.Entities, "playlistFiles").Add(new PlaylistFile { FKPlaylist = id, FKFile = row.PKFile });
                library.Save();
            });
            return id;
        }

        private static IList Rows(Entities entities, string set)
        {
            return (IList)typeof(Entities).GetField(set, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(entities);
        }

        // A mass-storage device whose volume is a folder, named in the device stand-in's setting and
        // listed by the device manager as the program starts it.
        private static DeviceItem MassStorageDevice(string volume)
        {
            // The watcher starts once per process; 010's and 011's tests start it too.
            FieldInfo monitors = typeof(DeviceWatcher).GetField("deviceMonitors", BindingFlags.NonPublic | BindingFlags.Instance);
            DeviceWatcher.Instance.StopMonitor();
            monitors.SetValue(DeviceWatcher.Instance, null);
            Environment.SetEnvironmentVariable("NMDEVS_DEVICE_FOLDERS", volume);
            try
            {
                DeviceManager.Instance.ExecuteMonitor();
                DeviceItem device = null;
                for (int i = 0; i < 100 && device == null; i++, Thread.Sleep(50))
                    device = DeviceManager.Instance.ConnectedDevices.FirstOrDefault(item => item.Volumes.Any(v => v.Uri == new Uri(volume + "/")));
                return device;
            }
            finally
            {
                Environment.SetEnvironmentVariable("NMDEVS_DEVICE_FOLDERS", null);
                DeviceWatcher.Instance.StopMonitor();
                monitors.SetValue(DeviceWatcher.Instance, null);
            }
        }

        // Two playlists checked for the device: the photos arrive in its Pictures folder, the song
        // is refused as SyncManager refuses music without the add-on; a photo that was on the
        // device before stays although a playlist not checked holds it, while the engine's own
        // copies go once their playlist is no longer checked and the delete prompt allows it; the
        // checked playlists and the sync time are read back from the device's settings.
        [Fact]
        public void CheckedPlaylistsArriveOnAMassStorageDevice()
        {
            string volume = Path.Combine(dir, "volume");
            long trip = AddPlaylist("Trip " + dir, "beach.jpg", "dunes.jpg");
            long road = AddPlaylist("Road " + dir, "drive.mp3");
            AddPlaylist("Old " + dir, "old.jpg");
            Directory.CreateDirectory(Path.Combine(volume, "Pictures"));
            System.IO.File.WriteAllBytes(Path.Combine(volume, "Pictures", "old.jpg"), new byte[3]);
            var device = MassStorageDevice(volume);
            new SyncSettingDataService(device.DeviceId).SaveCheckedPlaylists(new[] { trip, road }, new[] { "Trip " + dir, "Road " + dir });

            var sync = SyncFacade.Instance;
            var asked = new List<MediaKind>();
            var deleteAsked = false;
            sync.ItemTransferConfirm = item => { asked.Add(((IOperatingMediaItem)item).MediaKind); return ((IOperatingMediaItem)item).MediaKind != MediaKind.Music; };
            sync.DeleteConfirm = canceled => deleteAsked = true;
            var finished = new AutoResetEvent(false);
            PropertyChangedEventHandler onChanged = (s, e) => { if (e.PropertyName == "IsSyncFinished") finished.Set(); };
            sync.PropertyChanged += onChanged;
            Func<string[]> pictures = () => Directory.GetFiles(Path.Combine(volume, "Pictures")).Select(Path.GetFileName).OrderBy(n => n).ToArray();
            try
            {
                sync.Execute(device, null, null);
                Assert.True(finished.WaitOne(30000));

                Assert.Equal(new[] { "beach.jpg", "dunes.jpg", "old.jpg" }, pictures());
                Assert.False(System.IO.File.Exists(Path.Combine(volume, "Music", "drive.mp3")));
                Assert.Equal(new[] { MediaKind.Picture, MediaKind.Picture, MediaKind.Music }, asked.OrderBy(k => k).ToArray());
                Assert.Equal(new[] { 3, 3, 2, 1 }, new[] { sync.TotalSyncItemCount, sync.HandledItemCount, sync.SuccessItemsCount, sync.FailItemsCount });
                Assert.Equal(SyncItemOperationResult.Skip, sync.Messages.Single().SyncItemOperationResult);
                Assert.False(deleteAsked);
                var settings = new SyncSettingDataService(device.DeviceId);
                Assert.Equal(new[] { trip, road }, settings.CheckedPlaylistIds);
                Assert.NotEqual(DateTime.MinValue, settings.GetLastSyncedByDeviceId());

                settings.SaveCheckedPlaylists(new[] { road }, new[] { "Road " + dir });
                sync.Execute(device, null, null);
                Assert.True(finished.WaitOne(30000));
                Assert.True(deleteAsked);
                Assert.Equal(new[] { "old.jpg" }, pictures());
            }
            finally
            {
                sync.PropertyChanged -= onChanged;
            }
        }
    }
}
