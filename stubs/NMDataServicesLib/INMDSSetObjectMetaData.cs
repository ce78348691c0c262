// Stand-in for the native NMDataServices component's COM interop: INMDSSetObjectMetaData, the accessor
// that writes the metadata of a media object back.
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    public interface INMDSSetObjectMetaData
    {
        void SetObjectMetaData(uint flags, INMCFMediaObjectMetaData metaData);
    }
}
