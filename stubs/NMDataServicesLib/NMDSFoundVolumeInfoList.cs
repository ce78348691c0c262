// Stand-in for the native NMDataServices component's COM interop: NMDSFoundVolumeInfoList, the coclass
// interface of a found-volume list.
namespace NMDataServicesLib
{
    public interface NMDSFoundVolumeInfoList : INMDSFoundVolumeInfoList
    {
    }
}
