// Stand-in for the native NMDataServices component's COM interop: the NMDSFoundVolumeInfoList coclass.
// A new list is empty; the stand-in volume mapper adds the volumes it finds.
using System.Collections.Generic;

namespace NMDataServicesLib
{
    public class NMDSFoundVolumeInfoListClass : NMDSFoundVolumeInfoList
    {
        private readonly List<NMDSFoundVolumeInfo> _volumes = new List<NMDSFoundVolumeInfo>();

        internal void Add(NMDSFoundVolumeInfo volumeInfo)
        {
            _volumes.Add(volumeInfo);
        }

        public void GetCount(out uint count)
        {
            count = (uint)_volumes.Count;
        }

        public void GetVolumeInfo(uint index, out NMDSFoundVolumeInfo volumeInfo)
        {
            volumeInfo = _volumes[(int)index];
        }
    }
}
