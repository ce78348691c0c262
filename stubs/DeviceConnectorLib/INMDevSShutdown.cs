// Stand-in for the native DeviceConnector component's COM interop: INMDevSShutdown, the accessor that closes the devices of a
// connector when the application exits.
namespace DeviceConnectorLib
{
    public interface INMDevSShutdown
    {
        void CloseDevices();
    }
}
