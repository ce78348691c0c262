// Stand-in for the native DeviceConnector component's COM interop: INMDevSetSyncPath, the accessor that sets the PC's sync
// target folder and the folders it indexes for the cloud and wifi connectors.
namespace DeviceConnectorLib
{
    public interface INMDevSetSyncPath
    {
        void ResetSyncPath();
        void SetSyncTargetPath(string path);
        void AddIndexingPath(string path);
    }
}
