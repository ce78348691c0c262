// Stand-in for the native DeviceConnector component's COM interop: INMDevSScanConfig, the accessor that tells a connector
// which folders its device scan skips (anywhere, or at the root of a volume only).
namespace DeviceConnectorLib
{
    public interface INMDevSScanConfig
    {
        void AddBlackList(string[] directories);
        void AddBlackListForRoot(string[] directories);
    }
}
