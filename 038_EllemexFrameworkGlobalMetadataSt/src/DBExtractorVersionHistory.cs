/*
 * Pairs an extractor version number with its fixed content stored as raw bytes.
 */
namespace Ellemex.Framework.GlobalMetadataStore
{
    internal class DBExtractorVersionHistory
    {
        public DBExtractorVersionHistory() { }

        public int ExtractorVersion { get; set; }

        public byte[] FixedContent { get; set; }
    }
}
