// Stand-in for the native NMDataServices component's COM interop: the source info of a directory entry,
// its URI.
namespace NMDataServicesLib
{
    internal class NMDSDirEntrySourceInfo : INMDSDirEntrySourceInfo
    {
        private readonly string uri;

        internal NMDSDirEntrySourceInfo(string uri)
        {
            this.uri = uri;
        }

        public string GetUri()
        {
            return uri;
        }
    }
}
