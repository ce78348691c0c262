/*
 * Supplies default thumbnails, one each for audio, video and image media, and a lookup of the
 * default by MediaType.
 */
namespace MITETOR.WebCommunity.Core.Interfaces
{
    using System.Windows.Media.Imaging;
    using MITETOR.WebCommunity.Core.Model.Data;

    public interface IThumbnailProvider
    {
        BitmapFrame DefaultThumbnailForMediaType(MediaType mediaType);

        BitmapFrame DefaultAudioThumbnail { get; }

        BitmapFrame DefaultVideoThumbnail { get; }

        BitmapFrame DefaultImageThumbnail { get; }
    }
}
