// Stand-in for the native NMCoFoundation component's COM interop: the coclass that makes
// empty media object metadata containers (see NMCFMediaObjectMetaDataClass), which a metadata
// reader then fills.
using System.Collections.Generic;

namespace NMCoFoundationLib
{
    public class NMCFMediaObjectMetaDataFactoryClass : NMCFMediaObjectMetaDataFactory
    {
        public INMCFMediaObjectMetaData CreateContainer()
        {
            return new NMCFMediaObjectMetaDataClass(null, new List<INMCFPropertyContainer>());
        }
    }
}
