// Stand-in for the native NMDataServices component's COM interop: the NMDSVolumeIdPathMapper coclass.
// The native volume service is not available here: every call fails with the COM error of an
// unregistered component, which the callers wrap as VolumeIdPathMapperException/SmmException.
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    public class NMDSVolumeIdPathMapperClass : INMDSVolumeIdPathMapper
    {
        public void FindMatchingAvailableVolumes(INMCFConstStringStringDictionary volumeDescriptor, out NMDSFoundVolumeInfoList foundVolumes)
        {
            throw NMDataServicesNotAvailable.Create();
        }

        public void CompareVolumeDescriptors(INMCFConstStringStringDictionary left, INMCFConstStringStringDictionary right, ref NMDS_VOLUME_MATCHING_INFO score)
        {
            throw NMDataServicesNotAvailable.Create();
        }

        public void GetVolumeAndPathInfoForUri(string uri, int flags, out INMCFStringStringDictionary volumeInfo, ref string pathToVolume, ref string pathOnVolume)
        {
            throw NMDataServicesNotAvailable.Create();
        }
    }
}
