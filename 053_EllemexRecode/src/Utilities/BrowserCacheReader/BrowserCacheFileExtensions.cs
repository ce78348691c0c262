using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace Ellemex.Recode.Utilities.BrowserCacheReader
{
    /// <summary>
    /// The thumbnail of a cache entry, made the same way for every browser. Kept out of the entry
    /// classes so that reading a cache needs no WPF.
    /// </summary>
    public static class BrowserCacheFileExtensions
    {
        /// <summary>
        /// The thumbnail the extractor makes of the content; null when it makes none. The content is
        /// written to a temporary file for the extractor, which is removed again.
        /// </summary>
        public static BitmapImage GetThumbnail(this IBrowserCacheFile file, IThumbnailExtractor extractor)
        {
            string temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tmp");
            try
            {
                return file.CopyTo(temp) ? extractor.GetMediaThumbnail(temp) : null;
            }
            finally
            {
                try
                {
                    File.Delete(temp);
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
