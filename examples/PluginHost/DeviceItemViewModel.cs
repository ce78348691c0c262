// Example host: a device of its device browsing (IDeviceItemViewModel): the device manager's item.
// The host scans no device's contents itself, so IsDeviceScanning stays false.

using Ellemex.DeviceManagerLibrary;

namespace PluginHost
{
    public class DeviceItemViewModel : IDeviceItemViewModel
    {
        public DeviceItemViewModel(DeviceItem device)
        {
            Device = device;
        }

        public string DeviceId
        {
            get { return Device.DeviceId; }
        }

        public DeviceItem Device { get; private set; }

        public bool IsDeviceScanning
        {
            get { return false; }
        }
    }
}
