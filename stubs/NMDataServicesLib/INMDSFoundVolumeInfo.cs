// Stand-in for the native NMDataServices component's COM interop: INMDSFoundVolumeInfo, one volume found
// by the native volume mapper: its root and its matching score.
namespace NMDataServicesLib
{
    public interface INMDSFoundVolumeInfo
    {
        void GetData(ref string root, ref NMDS_VOLUME_MATCHING_INFO scores);
    }
}
