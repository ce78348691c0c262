/*
 * Defines a read-only record of one cache entry's source URL, content type and local file path,
 * and the callback type that receives each record.
 */
namespace ieCache {
    internal delegate void CacheEntryHandler(CacheEntry entry);

    internal class CacheEntry {
        public string SourceUrlName { get; private set; }
        public string ContentType { get; private set; }
        public string LocalFileName { get; private set; }

        public CacheEntry(string sourceUrlName, string contentType, string localFileName) {
            SourceUrlName = sourceUrlName;
            ContentType = contentType;
            LocalFileName = localFileName;
        }
    }
}
