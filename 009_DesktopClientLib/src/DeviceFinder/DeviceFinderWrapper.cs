/*
 * Exposes device discovery to COM callers by forwarding every call unchanged to one DeviceFinder
 * that the constructor creates and the wrapper keeps for its lifetime. Start passes the default
 * port, device type mask, ADB path and change listener to that instance. The other methods act on
 * the same instance, so whatever Start sets up is what the later calls see.
 */
namespace DesktopClientLib.DeviceFinder
{
    using System.Runtime.InteropServices;
    

    [ComVisible(true)]
    public class DeviceFinderWrapper : IDeviceFinder
    {
        private DeviceFinder deviceFinder;
        public DeviceFinderWrapper()
        {
            deviceFinder = new DeviceFinder();
        }
        public void Start(int iWebDefaultPort, ulong lDeviceTypes, string sExplicitADBPath, OnDeviceChangeListener listener)
        {
            deviceFinder.Start(iWebDefaultPort , lDeviceTypes, sExplicitADBPath, listener);
        }
        public void Stop()
        {
            deviceFinder.Stop();
        }
        public void SearchDevices(ulong requestDeviceTypes)
        {
             deviceFinder.searchDevices (requestDeviceTypes);
        }
        public void Abort()
        {
            deviceFinder.abort();
        }
        public string ConnectToDevice(IDevice device)
        {
            return deviceFinder.ConnectToDevice(device);
        }
        public void DisconnectFromDevice(IDevice device)
        {
            deviceFinder.DisconnectFromDevice(device);
        }
        public bool SetADBPath(string sAbsoluteADBPath)
        {
            return deviceFinder.SetADBPath(sAbsoluteADBPath);
        }
    }
}
