// Stand-in for the native NMDataServices component's COM interop: INMDSSetObjectMetaData2, the accessor
// that writes the metadata of a media object back and answers the keys it could not write.
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    public interface INMDSSetObjectMetaData2
    {
        INMCFConstStringList SetObjectMetaData(uint flags, INMCFMediaObjectMetaData metaData);
    }
}
