// Stand-in for the native NMDataServices component's COM interop: INMDSGetObjectMetaData, the accessor
// that reads the metadata of a media object (SmmBasics also names it as a key of its accessor map).
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    public interface INMDSGetObjectMetaData
    {
        INMCFMediaObjectMetaData GetObjectMetaData(uint flags);
    }
}
