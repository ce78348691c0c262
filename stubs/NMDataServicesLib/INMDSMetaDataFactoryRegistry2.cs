// Stand-in for the native NMDataServices component's COM interop: INMDSMetaDataFactoryRegistry2, which
// reads the requested metadata of a media stream into a metadata container.
using System.Runtime.InteropServices.ComTypes;
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    public interface INMDSMetaDataFactoryRegistry2
    {
        void ExtractMetaDataFromStream(INMCFConstStringList requests, IStream stream, INMCFMediaObjectMetaData metaData);
    }
}
