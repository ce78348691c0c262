// Stand-in for the native NMCoFoundation component's COM interop: the coclass that makes
// empty media object metadata containers, which a metadata reader then fills: a container has a general
// part and the parts of the streams the reader added (none when nothing was read into it).
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NMCoFoundationLib
{
    public class NMCFMediaObjectMetaDataFactoryClass : NMCFMediaObjectMetaDataFactory
    {
        public INMCFMediaObjectMetaData CreateContainer()
        {
            return new Container();
        }

        private class Container : INMCFMediaObjectMetaData
        {
            private readonly List<INMCFPropertyContainer> _streams = new List<INMCFPropertyContainer>();

            public INMCFPropertyContainer GetGeneralMetaData()
            {
                return null;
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
}
