// Stand-in for the suite's device sync engine (DeviceSync), which the first commit lacks.
// SyncSettingDataService: the sync settings kept per device (by DeviceId): the playlists checked
// for sync (library playlists by id, and every checked playlist by name) and when the device was
// last synced (DateTime.MinValue: never). The settings are kept in memory for the session.

using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSync
{
    public class SyncSettingDataService
    {
        private static readonly Dictionary<string, SyncSettingDataService> store = new Dictionary<string, SyncSettingDataService>();
        private readonly string deviceId;
        private long[] checkedPlaylistIds = new long[0];
        private string[] checkedPlaylistNames = new string[0];
        private DateTime lastSynced = DateTime.MinValue;

        public SyncSettingDataService(string deviceId)
        {
            this.deviceId = deviceId ?? string.Empty;
            lock (store)
            {
                SyncSettingDataService stored;
                if (store.TryGetValue(this.deviceId, out stored))
                {
                    checkedPlaylistIds = stored.checkedPlaylistIds;
                    checkedPlaylistNames = stored.checkedPlaylistNames;
                    lastSynced = stored.lastSynced;
                }
            }
        }

        public IEnumerable<long> CheckedPlaylistIds
        {
            get { return checkedPlaylistIds; }
        }

        public IEnumerable<string> CheckedPlaylistNames
        {
            get { return checkedPlaylistNames; }
        }

        public DateTime GetLastSyncedByDeviceId()
        {
            return lastSynced;
        }

        public void SaveCheckedPlaylists(IEnumerable<long> playlistIds, IEnumerable<string> playlistNames)
        {
            checkedPlaylistIds = playlistIds.ToArray();
            checkedPlaylistNames = playlistNames.ToArray();
            lock (store)
            {
                store[deviceId] = this;
            }
        }
    }
}
