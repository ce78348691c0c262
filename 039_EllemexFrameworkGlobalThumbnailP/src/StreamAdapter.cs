/*
 * Wraps a .NET stream in the COM IStream interface so native code can read, write, seek and query
 * it. Each IStream call forwards to the stream and writes its counts through the output pointers
 * only when they are non-null. The stream is disposed with the adapter only when closeInput is
 * set; MemoryStreamOnStreamAdapter passes false so its memory stream outlives the adapter. Revert,
 * region locking and Clone throw STG_E_INVALIDFUNCTION.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    /// <summary>
    /// Presents a .NET stream as a COM IStream, for the imaging component and for COM clients of
    /// the thumbnail streams. Disposing it closes the stream when closeInput was set.
    /// </summary>
    public sealed class StreamAdapter : IStream, IDisposable
    {
        private const int E_ABORT = unchecked((int)0x80004004);
        private const int STG_E_INVALIDFUNCTION = unchecked((int)0x80030001);

        private Stream stream;
        private readonly bool closeInput;
        /// <summary>
        /// Null unless the second constructor set it; Read asks it before touching the stream.
        /// </summary>
        private readonly Func<bool> progressCallback;

        public StreamAdapter(Stream stream, bool closeInput)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            this.stream = stream;
            this.closeInput = closeInput;
        }

        /// <summary>
        /// The .NET stream the adapter presents.
        /// </summary>
        public Stream OriginalStream
        {
            get { return stream; }
        }

        /// <summary>
        /// The progress callback is asked before each read; false cancels the native operation.
        /// </summary>
        public StreamAdapter(Stream stream, Func<bool> progressCallback) : this(stream, true)
        {
            // This constructor always passes closeInput true, so disposing the adapter also
            // disposes the stream.
            this.progressCallback = progressCallback;
        }

        public void Dispose()
        {
            if (stream != null && closeInput)
            {
                stream.Dispose();
            }
            stream = null;
        }

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            if (progressCallback != null && !progressCallback())
            {
                throw new COMException("Cancelled by the caller.", E_ABORT);
            }
            int total = 0;
            int read;
            // Stream.Read may return fewer bytes than asked, so the loop reads until cb bytes
            // arrive or the stream ends. For example, cb 100 with 60 bytes left gives total 60,
            // which is reported as a short read.
            while (total < cb && (read = stream.Read(pv, total, cb - total)) > 0)
            {
                total += read;
            }
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbRead, total);
            }
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            // Stream.Write either writes all cb bytes or throws, so cb is reported as written.
            stream.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbWritten, cb);
            }
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            // The IStream origins SET, CUR and END are 0, 1 and 2, the same values as SeekOrigin
            // Begin, Current and End, so the cast maps them directly.
            long position = stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
            {
                Marshal.WriteInt64(plibNewPosition, position);
            }
        }

        public void SetSize(long libNewSize)
        {
            stream.SetLength(libNewSize);
        }

        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            byte[] buffer = new byte[81920];
            long copied = 0;
            int read;
            // Reads chunks of at most 81920 bytes, never more than the bytes still owed to cb.
            // Each chunk is passed whole to pstm, so the same count is reported as read and as
            // written.
            while (copied < cb && (read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, cb - copied))) > 0)
            {
                pstm.Write(buffer, read, IntPtr.Zero);
                copied += read;
            }
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt64(pcbRead, copied);
            }
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt64(pcbWritten, copied);
            }
        }

        public void Commit(int grfCommitFlags)
        {
            stream.Flush();
        }

        public void Revert()
        {
            throw new COMException("Revert is not supported.", STG_E_INVALIDFUNCTION);
        }

        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new COMException("Region locking is not supported.", STG_E_INVALIDFUNCTION);
        }

        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new COMException("Region locking is not supported.", STG_E_INVALIDFUNCTION);
        }

        public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
        {
            // No name is filled in, whatever grfStatFlag asks. The size is 0 for a stream that
            // cannot seek.
            pstatstg = new System.Runtime.InteropServices.ComTypes.STATSTG
            {
                type = 2, // STGTY_STREAM
                cbSize = stream.CanSeek ? stream.Length : 0,
                grfMode = (int)(stream.CanWrite ? (stream.CanRead ? STGM.STGM_READWRITE : STGM.STGM_WRITE) : STGM.STGM_READ)
            };
        }

        public void Clone(out IStream ppstm)
        {
            throw new COMException("Clone is not supported.", STG_E_INVALIDFUNCTION);
        }
    }
}
