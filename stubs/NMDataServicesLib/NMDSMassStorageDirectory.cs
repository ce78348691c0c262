// Stand-in for the native NMDataServices component's COM interop: a directory of the device connector's
// namespace "usb://". The root lists the mass-storage devices present (NMDSMassStorageDevice) and
// subscribes event queues to them; a device "usb://id/" has the device's name and lists its one volume.
// Each entry gives its URI (NMDS.Accessor.SourceInfo) and its display name.
using System;
using System.Collections.Generic;
using System.Linq;
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    internal class NMDSMassStorageDirectory : INMDSDirectory, INMDSSubscribeEvents
    {
        private readonly string name;
        private readonly IList<NMDSMassStorageDevice> devices;
        private readonly IList<string[]> entries;

        private NMDSMassStorageDirectory(string name, IList<NMDSMassStorageDevice> devices, IEnumerable<string[]> entries)
        {
            this.name = name;
            this.devices = devices;
            this.entries = entries.ToList();
        }

        /// <summary>
        /// Opens "usb://" or a device present as a directory; anything else is not available.
        /// </summary>
        internal static NMDSMassStorageDirectory Open(string uri, string accessorName)
        {
            var devices = NMDSMassStorageDevice.FindAll();
            string id = new Uri(uri).Host;
            var device = devices.FirstOrDefault(item => item.Id == id);
            if (accessorName == "NMDS.Accessor.Directory" && id.Length == 0)
                return new NMDSMassStorageDirectory("usb", devices, devices.Select(item => new[] { item.Id, item.Uri, item.Name }));
            if (accessorName == "NMDS.Accessor.Directory" && device != null)
                return new NMDSMassStorageDirectory(device.Name, null, new[] { new[] { "0", device.VolumeUri, device.Name } });
            throw NMDataServicesNotAvailable.Create();
        }

        public object GetAccessorForId(string entryId, string accessorName)
        {
            if (accessorName == "NMDS.Accessor.SubscribeEvents" && entryId == null && devices != null)
                return this;
            var entry = entries.FirstOrDefault(item => item[0] == entryId);
            if (accessorName == "NMDS.Accessor.SourceInfo" && entry != null)
                return new NMDSDirEntrySourceInfo(entry[1]);
            throw NMDataServicesNotAvailable.Create();
        }

        public INMCFStringEnumerator EnumChildrenIds(int flags)
        {
            var ids = new NMCFStringListClass();
            foreach (var entry in entries)
                ids.Add(entry[0]);
            return ids.GetEnumerator();
        }

        public string GetDisplayNameForId(string entryId, int flags)
        {
            if (entryId == null)
                return name;
            var entry = entries.FirstOrDefault(item => item[0] == entryId);
            if (entry == null)
                throw NMDataServicesNotAvailable.Create();
            return entry[2];
        }

        public INMCFEventSubscription SubscribeEvents(INMCFEventQueue eventQueue, object eventFilter, SUBSCRIBE_EVENT_FLAGS flags)
        {
            return new NMDSMassStorageSubscription(eventQueue, devices);
        }
    }
}
