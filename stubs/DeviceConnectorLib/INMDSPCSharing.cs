// Stand-in for the native DeviceConnector component's COM interop: INMDSPCSharing, the accessor that switches the PC's cloud
// (peer-to-peer) sharing on or off.
namespace DeviceConnectorLib
{
    public interface INMDSPCSharing
    {
        void EnableP2PMode(bool enable);
    }
}
