/*
 * Describes a file chosen through PointToFile: its length and a content or MIME type taken from
 * two lookup sources.
 */
namespace MITETOR.WebCommunity.Core.Interfaces
{
    public interface IMediaFileInfoProvider
    {
        void PointToFile(string fileName);

        long Length { get; }

        string GetContentTypeFromRegistry();

        string GetMimeTypeFromCoreComponents();

        void Reset();
    }
}
