/*
 * Exposes a source stream to a COM caller as an IStream and reports the transfer through events
 * while it is read. Each Read checks the optional CanDoTransfer predicate and then reads from the
 * source. It fires a started event on the first data, a progress event per call and a finished
 * event when a read comes back short. The running byte total and the finished flag carry state
 * between reads. Dispose closes the source, but the finalizer does not.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using MITETOR.Utils.Client.IO;
using MITETOR.WebCommunity.Core.Interfaces;

namespace MITETOR.WebCommunity.Core.Model.IO
{
    public class TransferStream : ComIStreamWrapper, ITransferStream, IStream, IDisposable
    {
        private bool _disposed;
        private bool _finishedEventFired;
        private long _totalbytesRead;
        private IMediaItem _mediaItem;

        /// <summary>
        /// The media item is passed to CanDoTransfer and to every progress event; the
        /// single-argument constructor leaves it null.
        /// </summary>
        public TransferStream(IMediaItem mediaItem, Stream source)
            : this(source)
        {
            _mediaItem = mediaItem;
        }

        public TransferStream(Stream source)
            : base(source)
        {
            _disposed = false;
        }

        /// <summary>
        /// Cleans up the resource.
        /// </summary>
        ~TransferStream()
        {
            CleanUp(false);
        }

        /// <summary>
        /// Used to populate the read event args and to provide performance information for the calling file reader.
        /// </summary>
        public override void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            if (CanDoTransfer != null)
            {
                if (!CanDoTransfer(_mediaItem))
                {
                    throw new COMException();
                }
            }

            // The total stays zero until a read returns data, so this marks the start of the
            // transfer and clears the finished flag for it.
            if (_totalbytesRead == 0)
            {
                _finishedEventFired = false;
                FireOnTransferStarted();
            }
            var bytesRead = Source.Read(pv, 0, cb);
            // IStream lets the caller pass a null pointer for the count; when a pointer is given,
            // the count is written as a 32-bit integer.
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbRead, bytesRead);
            }

            _totalbytesRead += bytesRead;

            FireOnTransferProgress(new TransferEventArgs(_mediaItem, bytesRead));
            // A short read ends the transfer, e.g. asking for 4096 bytes and getting 1000; the
            // flag set after firing keeps a later zero-byte read from firing it again.
            if (bytesRead < cb || bytesRead == 0)
            {
                FireOnTransferFinished();
                _finishedEventFired = true;
            }
        }

        public event Action OnTransferStarted;

        public event Action OnTransferFinished;

        public event Action OnTransferAborted;
            
        public event TransferHandlerDelegate OnTransferProgress;

        private void FireOnTransferStarted()
        {
            var handler = OnTransferStarted;
            if (handler != null)
                handler();
        }

        private void FireOnTransferFinished()
        {
            var handler = OnTransferFinished;
            if (handler != null && !_finishedEventFired)
                handler();
        }

        private void FireOnTransferAborted()
        {
            var handler = OnTransferAborted;
            if (handler != null)
                handler();
        }

        private void FireOnTransferProgress(TransferEventArgs args)
        {
            var handler = OnTransferProgress;
            if (handler != null)
                handler(this, args);
        }

        /// <summary>
        /// Free any allocated resources.
        /// </summary>
        public void Dispose()
        {
            CleanUp(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Free up resources.  If called from Dispose, they will be freed.  
        /// If called from the finalizer, the resources will not be freed.
        /// </summary>
        private void CleanUp(bool disposing)
        {
            // Guards against repeated cleanup; from the finalizer the source is not touched, since
            // it may already have been finalized.
            if (!_disposed)
            {
                if (disposing)
                {
                    if (Source != null)
                    {
                        Source.Close();
                        Source.Dispose();
                    }
                }

                _disposed = true;
            }
        }

        #region Implementation of ITransferStream

        public Predicate<object> CanDoTransfer { get; set; }

        #endregion
    }
}
