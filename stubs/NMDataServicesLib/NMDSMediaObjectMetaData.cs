// Stand-in for the native NMDataServices component's COM interop: the media object metadata that the
// metadata accessor hands out: its general part and its streams are the property containers it was
// made with.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    internal class NMDSMediaObjectMetaData : INMCFMediaObjectMetaData
    {
        private readonly NMDSPropertyContainer _general;
        private readonly List<NMDSPropertyContainer> _streams;

        public NMDSMediaObjectMetaData(NMDSPropertyContainer general, List<NMDSPropertyContainer> streams)
        {
            _general = general;
            _streams = streams;
        }

        public INMCFPropertyContainer GetGeneralMetaData()
        {
            return _general;
        }

        public int GetStreamCount()
        {
            return _streams.Count;
        }

        public INMCFPropertyContainer GetStreamMetaData(int index)
        {
            if (index < 0 || index >= _streams.Count)
                throw new COMException("Element not found.", unchecked((int)0x80070490));
            return _streams[index];
        }
    }
}
