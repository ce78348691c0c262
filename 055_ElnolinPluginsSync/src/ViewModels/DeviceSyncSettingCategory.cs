using System.Collections.Generic;
using System.Linq;
using DeviceSync;
using Ellemex.DeviceManagerLibrary;
using Ellemex.Framework.MediaLibrary;
using Elnolin.Plugins.Sync.Resources;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Plugins.Sync.ViewModels
{
    /// <summary>
    /// The sync settings tree of one device: its playlists, checked as the device's sync settings
    /// keep them. Load builds the tree from those settings and Save stores the checks back; the
    /// sidebar playlists (ItemContext) checked or not are what a sync run takes.
    /// </summary>
    public class DeviceSyncSettingCategory : SyncSettingCategory
    {
        private readonly DeviceItem device;

        public DeviceSyncSettingCategory(DeviceItem device)
            : base(device != null ? device.Name : string.Empty, true)
        {
            this.device = device;
        }

        public IEnumerable<IPlaylistViewModel> CheckedExternalPlaylists
        {
            get { return GetExternalPlaylists(true); }
        }

        public IEnumerable<IPlaylistViewModel> UncheckedExternalPlaylists
        {
            get { return GetExternalPlaylists(false); }
        }

        public void Load()
        {
            Items.Clear();
            if (device == null)
            {
                return;
            }

            var dataService = new SyncSettingDataService(device.DeviceId);
            Items.Add(new PlaylistSyncSettingCategory(Strings.IDS_SYNCPLUGIN_SYNCSETTING_PLAYLISTS, true, PlaylistType.Normal, dataService.CheckedPlaylistIds, dataService.CheckedPlaylistNames));
        }

        public void Save()
        {
            if (device == null)
            {
                return;
            }

            // Library playlists are kept by id; sidebar playlists (id -1) only by name.
            var checkedItems = GetPlaylistItems().Where(item => item.IsChecked == true).ToList();
            new SyncSettingDataService(device.DeviceId).SaveCheckedPlaylists(
                checkedItems.Where(item => item.ItemId >= 0).Select(item => item.ItemId),
                checkedItems.Select(item => item.ItemName));
        }

        private IEnumerable<SyncSettingItem> GetPlaylistItems()
        {
            return Items.OfType<SyncSettingCategory>().SelectMany(category => category.Items);
        }

        private IEnumerable<IPlaylistViewModel> GetExternalPlaylists(bool isChecked)
        {
            return GetPlaylistItems()
                .Where(item => (item.IsChecked == true) == isChecked)
                .Select(item => item.ItemContext as IPlaylistViewModel)
                .Where(playlist => playlist != null)
                .ToList();
        }
    }
}
