// Stand-in for the native MITETORMetaData component's COM interop: INOSMDDiscInfo, the properties of
// a disc and of each of its tracks.
using NMCoFoundationLib;

namespace MITETORMetaDataLib
{
    public interface INOSMDDiscInfo
    {
        INMCFConstStringVariantDictionary GetDiscProperties();
        uint GetTrackCount();
        INMCFConstStringVariantDictionary GetTrackProperties(uint trackIndex);
    }
}
