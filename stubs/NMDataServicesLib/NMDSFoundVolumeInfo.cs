// Stand-in for the native NMDataServices component's COM interop: NMDSFoundVolumeInfo, the coclass
// interface of a found volume.
namespace NMDataServicesLib
{
    public interface NMDSFoundVolumeInfo : INMDSFoundVolumeInfo
    {
    }
}
