// Stand-in for the suite's device sync engine (DeviceSync), which the first commit lacks.
// SyncSettingDataService: the sync settings kept per device (by DeviceId): the playlists checked
// for sync (library playlists by id, and every checked playlist by name), when the device was
// last synced (DateTime.MinValue: never) and the copies the sync engine made on it. They are kept
// in a file per device under the user's application data (Ellemex\DeviceSync\<DeviceId>.xml), so
// the next start reads them; every read and save goes to that file.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace DeviceSync
{
    public class SyncSettingDataService
    {
        private static readonly object fileLock = new object();
        private readonly string file;

        public SyncSettingDataService(string deviceId)
        {
            file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Ellemex", "DeviceSync", Uri.EscapeDataString(deviceId ?? string.Empty) + ".xml");
        }

        public IEnumerable<long> CheckedPlaylistIds
        {
            get { return Read().Elements("PlaylistId").Select(id => (long)id).ToArray(); }
        }

        public IEnumerable<string> CheckedPlaylistNames
        {
            get { return Read().Elements("PlaylistName").Select(name => name.Value).ToArray(); }
        }

        /// <summary>
        /// The paths of the files the sync engine copied to the device and has not deleted.
        /// </summary>
        internal IEnumerable<string> Copies
        {
            get { return Read().Elements("Copy").Select(copy => copy.Value).ToArray(); }
        }

        public DateTime GetLastSyncedByDeviceId()
        {
            var lastSynced = Read().Element("LastSynced");
            return lastSynced == null ? DateTime.MinValue : (DateTime)lastSynced;
        }

        public void SaveCheckedPlaylists(IEnumerable<long> playlistIds, IEnumerable<string> playlistNames)
        {
            Save(playlistIds.Select(id => new XElement("PlaylistId", id)).Concat(playlistNames.Select(name => new XElement("PlaylistName", name))), "PlaylistId", "PlaylistName");
        }

        public void SaveLastSynced(DateTime time)
        {
            Save(new[] { new XElement("LastSynced", time) }, "LastSynced");
        }

        internal void SaveCopies(IEnumerable<string> copies)
        {
            Save(copies.Select(copy => new XElement("Copy", copy)), "Copy");
        }

        private XElement Read()
        {
            lock (fileLock)
            {
                return File.Exists(file) ? XElement.Load(file) : new XElement("SyncSettings");
            }
        }

        /// <summary>
        /// Replaces the elements of the names given with the new ones and keeps the others.
        /// </summary>
        private void Save(IEnumerable<XElement> elements, params string[] names)
        {
            lock (fileLock)
            {
                var settings = Read();
                settings.Elements().Where(element => names.Contains(element.Name.LocalName)).Remove();
                settings.Add(elements);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                settings.Save(file);
            }
        }
    }
}
