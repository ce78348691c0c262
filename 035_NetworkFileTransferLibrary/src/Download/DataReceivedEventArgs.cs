/*
 * Event argument types for a single download range. One carries the result of a finished download.
 * The other carries one chunk of received bytes and the file offset where that chunk begins.
 */
namespace NetworkFileTransferLibrary.Download
{
    using System;

    internal sealed class DownloadFinishedEventArgs : EventArgs
    {
        #region Constructors and Destructors

        /// <summary>
        /// The parameterless form reports DownloadResult.Successful.
        /// </summary>
        public DownloadFinishedEventArgs()
            : this(DownloadResult.Successful)
        {
        }

        public DownloadFinishedEventArgs(DownloadResult result)
        {
            Result = result;
        }

        #endregion

        #region Public Properties

        public DownloadResult Result { get; private set; }

        #endregion
    }

    internal sealed class DataReceivedEventArgs : EventArgs
    {
        #region Constructors and Destructors

        /// <summary>
        /// The array is stored by reference, not copied. Only the first length bytes are
        /// meaningful, and changedPosition is the file offset of Data[0].
        /// </summary>
        public DataReceivedEventArgs(byte[] buffer, int length, long changedPosition)
        {
            Data = buffer;
            UsageLength = length;
            ChangedPosition = changedPosition;
        }

        #endregion

        #region Public Properties

        public byte[] Data { get; private set; }

        public int UsageLength { get; private set; }

        public long ChangedPosition { get; private set; }

        #endregion
    }
}
