// Stand-in for the native DeviceConnector component's COM interop: NMDevVolumeType, the kind of a device volume
// (its internal memory or a memory card) as the connector reports it; the managed side only keeps it, so no value
// is named here.
namespace DeviceConnectorLib
{
    public enum NMDevVolumeType
    {
    }
}
