namespace Ellemex.Recode.Utilities.BrowserCacheReader
{
    /// <summary>
    /// A file (the content of a web request) in a browser's cache.
    /// </summary>
    public interface IBrowserCacheFile
    {
        /// <summary>
        /// The MIME type the server gave the content with (e.g. "video/mp4").
        /// </summary>
        string ContentType { get; }

        /// <summary>
        /// The length of the content in bytes.
        /// </summary>
        long Size { get; }

        BrowserType Origin { get; }

        /// <summary>
        /// Whether the entry holds content that can be read.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Writes the content to the file; false when that failed.
        /// </summary>
        bool CopyTo(string fileName);

        IBrowserCacheFileStream GetReadStream();
    }
}
