/*
 * A media item for transfer. Its id, file name, type, size, location, duration and thumbnail are
 * read-only, while its title, description, result, transcoding flag and error text can be set.
 */
namespace MITETOR.WebCommunity.Core.Interfaces
{
    using System.Windows.Media.Imaging;
    using MITETOR.WebCommunity.Core.Model.Data;

    public interface IMediaItem
    {
        string Id { get; }

        string Title { get; set; }

        string Description { get; set; }

        BitmapFrame Thumbnail { get; }

        string FriendlyName { get; }

        string MimeType { get; }

        long Size { get; }

        string URI { get; }

        long Duration { get; }

        ResultType Result { get; set; }

        bool NeedsTranscoding { get; set; }

        string ErrorDescription { get; set; }
    }
}
