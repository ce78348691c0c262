// Stand-in for the native NMDataServices component's COM interop: the media object metadata that the
// metadata accessor hands out; its general part is the property container it was made with.
using System.Runtime.InteropServices;
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    internal class NMDSMediaObjectMetaData : INMCFMediaObjectMetaData
    {
        private readonly NMDSPropertyContainer _general;

        public NMDSMediaObjectMetaData(NMDSPropertyContainer general)
        {
            _general = general;
        }

        public INMCFPropertyContainer GetGeneralMetaData()
        {
            return _general;
        }

        // The tag reader is not stood in for, so the metadata has no streams.
        public int GetStreamCount()
        {
            return 0;
        }

        public INMCFPropertyContainer GetStreamMetaData(int index)
        {
            throw new COMException("Element not found.", unchecked((int)0x80070490));
        }
    }
}
