/*
 * Opens the file named by a media item's URI for reading and wraps it in a TransferStream named
 * after the file, returning null when the item is null or the file does not exist.
 */
using System.IO;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Core.Model.IO;

namespace MITETOR.WebCommunity.Core.Model
{
    public class StreamProvider : IStreamProvider
    {
        #region IStreamProvider Member

        public ITransferStream ConvertToStream(IMediaItem mediaItem)
        {
            if (mediaItem == null)
            {
                return null;
            }

            if (!File.Exists(mediaItem.URI))
            {
                return null;
            }

            var source = File.OpenRead(mediaItem.URI);
            return new TransferStream(mediaItem, source) {StreamName = Path.GetFileName(mediaItem.URI)};
        }

        #endregion
    }
}
