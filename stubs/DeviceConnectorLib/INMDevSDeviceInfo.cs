// Stand-in for the native DeviceConnector component's COM interop: INMDevSDeviceInfo, the accessor of a device's information.
namespace DeviceConnectorLib
{
    public interface INMDevSDeviceInfo
    {
    }
}
