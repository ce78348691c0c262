/*
 * Event argument types for transfer notifications; the four empty ones carry no data, while
 * TransferEventArgs carries the media item and the bytes of one TransferStream Read call.
 */
using System;
using MITETOR.WebCommunity.Core.Interfaces;

namespace MITETOR.WebCommunity.Core.Model
{
    public class TransferStartedEventArgs : EventArgs
    { }

    public class TransferFinishedEventArgs : EventArgs
    { }

    public class TransferAbortedEventArgs : EventArgs
    { }

    public class TransferFailedEventArgs : EventArgs
    { }

    public class TransferEventArgs : EventArgs
    {
        public TransferEventArgs(IMediaItem mediaItem, long bytesRead)
        {
            MediaItem = mediaItem;
            BytesRead = bytesRead;
        }

        public long BytesRead { get; protected set; }

        public IMediaItem MediaItem { get; protected set; }
    }
}
