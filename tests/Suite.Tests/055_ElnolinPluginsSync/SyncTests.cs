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

        // A mass-storage device whose volume is a folder (no device connector here: the volume is
        // put in as the connector would report it).
        private DeviceItem MassStorageDevice(string volume)
        {
            var device = new MoveitDeviceItem(new Uri("usb://SN" + Guid.NewGuid().ToString("N") + "/"), false);
            var volumes = (List<VolumeInfo>)typeof(DeviceItem).GetField("volumes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(device);
            var volumeInfo = new VolumeInfo { Uri = new Uri(volume + "/") };
            typeof(VolumeInfo).GetProperty("IsWritable").SetValue(volumeInfo, true);
            volumes.Add(volumeInfo);
            return device;
        }

        // Two playlists checked for the device: the photos arrive in its Pictures folder, the song
        // is refused as SyncManager refuses music without the add-on; the copy of a playlist no
        // longer checked goes once the delete prompt allows it; the sync time is kept.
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
            var finished = new ManualResetEvent(false);
            PropertyChangedEventHandler onChanged = (s, e) => { if (e.PropertyName == "IsSyncFinished") finished.Set(); };
            sync.PropertyChanged += onChanged;
            try
            {
                sync.Execute(device, null, null);
                Assert.True(finished.WaitOne(30000));
            }
            finally
            {
                sync.PropertyChanged -= onChanged;
            }

            Assert.Equal(new[] { "beach.jpg", "dunes.jpg" }, Directory.GetFiles(Path.Combine(volume, "Pictures")).Select(Path.GetFileName).OrderBy(n => n));
            Assert.False(System.IO.File.Exists(Path.Combine(volume, "Music", "drive.mp3")));
            Assert.Equal(new[] { MediaKind.Picture, MediaKind.Picture, MediaKind.Music }, asked.OrderBy(k => k).ToArray());
            Assert.Equal(new[] { 3, 3, 2, 1 }, new[] { sync.TotalSyncItemCount, sync.HandledItemCount, sync.SuccessItemsCount, sync.FailItemsCount });
            Assert.Equal(SyncItemOperationResult.Skip, sync.Messages.Single().SyncItemOperationResult);
            Assert.True(deleteAsked);
            Assert.NotEqual(DateTime.MinValue, new SyncSettingDataService(device.DeviceId).GetLastSyncedByDeviceId());
        }
    }
}
