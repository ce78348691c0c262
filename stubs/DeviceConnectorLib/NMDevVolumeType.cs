// Stand-in for the native DeviceConnector component's COM interop: NMDevVolumeType, the kind of a device volume
// (its internal memory or a memory card) as the connector reports it.
namespace DeviceConnectorLib
{
    public enum NMDevVolumeType
    {
        NMDevVolumeType_Internal,
        NMDevVolumeType_Removable
    }
}
