// Stand-in for the native NMDataServices component's COM interop: INMDSVolumeIdPathMapper, the native
// service that maps volume descriptors to mounted volumes and URIs to volume plus path.
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    public interface INMDSVolumeIdPathMapper
    {
        void FindMatchingAvailableVolumes(INMCFConstStringStringDictionary volumeDescriptor, out NMDSFoundVolumeInfoList foundVolumes);
        void CompareVolumeDescriptors(INMCFConstStringStringDictionary left, INMCFConstStringStringDictionary right, ref NMDS_VOLUME_MATCHING_INFO score);
        void GetVolumeAndPathInfoForUri(string uri, int flags, out INMCFStringStringDictionary volumeInfo, ref string pathToVolume, ref string pathOnVolume);
    }
}
