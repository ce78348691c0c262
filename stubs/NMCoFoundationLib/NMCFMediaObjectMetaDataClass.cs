// Stand-in for the native NMCoFoundation component's COM interop: the NMCFMediaObjectMetaData coclass,
// the metadata of a media object: its general part and its streams are the property containers it
// was made with (the factory makes it empty: no general part, no streams).
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NMCoFoundationLib
{
    public class NMCFMediaObjectMetaDataClass : INMCFMediaObjectMetaData
    {
        private readonly INMCFPropertyContainer _general;
        private readonly List<INMCFPropertyContainer> _streams;

        public NMCFMediaObjectMetaDataClass(INMCFPropertyContainer general, List<INMCFPropertyContainer> streams)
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
