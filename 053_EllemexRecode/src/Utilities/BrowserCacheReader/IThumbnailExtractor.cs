using System.Windows.Media.Imaging;

namespace Ellemex.Recode.Utilities.BrowserCacheReader
{
    /// <summary>
    /// Makes the thumbnail of a media file; a cache entry hands it a file with its content.
    /// </summary>
    public interface IThumbnailExtractor
    {
        BitmapImage GetMediaThumbnail(string path);
    }
}
