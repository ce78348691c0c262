// Stand-in for the native MITETORMetaData component's COM interop: INOSMDDiscList, the discs that
// matched a CD lookup.
namespace MITETORMetaDataLib
{
    public interface INOSMDDiscList
    {
        uint GetDiscCount();
        INOSMDDiscInfo GetDisc(uint discIndex);
    }
}
