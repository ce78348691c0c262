// Stand-in for the native NMDataServices component's COM interop: INMDSFoundVolumeInfoList, the list of
// volumes the native volume mapper found for a volume descriptor.
namespace NMDataServicesLib
{
    public interface INMDSFoundVolumeInfoList
    {
        void GetCount(out uint count);
        void GetVolumeInfo(uint index, out NMDSFoundVolumeInfo volumeInfo);
    }
}
