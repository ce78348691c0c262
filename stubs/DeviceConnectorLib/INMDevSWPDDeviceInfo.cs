// Stand-in for the native DeviceConnector component's COM interop: INMDevSWPDDeviceInfo, an accessor interface that the device
// manager names only as a key of its accessor map.
namespace DeviceConnectorLib
{
    public interface INMDevSWPDDeviceInfo
    {
    }
}
