/*
 * Turns a media item into an ITransferStream for transfer.
 */
namespace MITETOR.WebCommunity.Core.Interfaces
{
    using System.Runtime.InteropServices.ComTypes;

    public interface IStreamProvider
    {
        ITransferStream ConvertToStream(IMediaItem mediaItem);
    }
}
