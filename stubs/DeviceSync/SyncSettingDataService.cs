// Stand-in for the suite's device sync engine (DeviceSync), which the first commit lacks.
// SyncSettingDataService: the sync settings kept per device (by DeviceId): the playlists checked
// for sync (library playlists by id, and every checked playlist by name) and when the device was
// last synced (DateTime.MinValue: never). Every instance for a device reads and writes the one
// record of that device, kept in memory for the session.

using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSync
{
    public class SyncSettingDataService
    {
        private static readonly Dictionary<string, SyncSettingDataService> store = new Dictionary<string, SyncSettingDataService>();
        private readonly SyncSettingDataService record;
        private long[] checkedPlaylistIds = new long[0];
        private string[] checkedPlaylistNames = new string[0];
        private DateTime lastSynced = DateTime.MinValue;

        public SyncSettingDataService(string deviceId)
        {
            lock (store)
            {
                if (!store.TryGetValue(deviceId ?? string.Empty, out record))
                {
                    store[deviceId ?? string.Empty] = record = this;
                }
            }
        }

        public IEnumerable<long> CheckedPlaylistIds
        {
            get { return record.checkedPlaylistIds; }
        }

        public IEnumerable<string> CheckedPlaylistNames
        {
            get { return record.checkedPlaylistNames; }
        }

        public DateTime GetLastSyncedByDeviceId()
        {
            return record.lastSynced;
        }

        public void SaveCheckedPlaylists(IEnumerable<long> playlistIds, IEnumerable<string> playlistNames)
        {
            record.checkedPlaylistIds = playlistIds.ToArray();
            record.checkedPlaylistNames = playlistNames.ToArray();
        }

        public void SaveLastSynced(DateTime time)
        {
            record.lastSynced = time;
        }
    }
}
