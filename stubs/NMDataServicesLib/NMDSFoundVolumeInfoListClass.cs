// Stand-in for the native NMDataServices component's COM interop: the NMDSFoundVolumeInfoList coclass.
// A new list is empty; this stand-in's volume mapper finds no volumes, so nothing is ever added.
using System.Collections.Generic;

namespace NMDataServicesLib
{
    public class NMDSFoundVolumeInfoListClass : NMDSFoundVolumeInfoList
    {
        private readonly List<NMDSFoundVolumeInfo> _volumes = new List<NMDSFoundVolumeInfo>();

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
