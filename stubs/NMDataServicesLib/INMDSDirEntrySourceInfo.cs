// Stand-in for the native NMDataServices component's COM interop: INMDSDirEntrySourceInfo, the source URI
// of a directory entry.
namespace NMDataServicesLib
{
    public interface INMDSDirEntrySourceInfo
    {
        string GetUri();
    }
}
