// Stand-in for the native NMDataServices component's COM interop: INMDSGetObjectMetaData2, the accessor
// that reads the metadata of a media object, only the keys asked for (SmmBasics also names it as a key
// of its accessor map).
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    public interface INMDSGetObjectMetaData2
    {
        INMCFMediaObjectMetaData GetObjectMetaData(uint flags, INMCFConstStringList keys);
    }
}
