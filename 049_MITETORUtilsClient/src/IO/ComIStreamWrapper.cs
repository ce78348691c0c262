/*
 * Wraps a .NET Stream as a COM IStream by passing each call to Source. Read, Write, Seek and
 * CopyTo hand back counts or positions through optional pointers, and write to each pointer only
 * when it is not IntPtr.Zero. CopyTo moves data in chunks into the target IStream. Commit flushes
 * Source, Revert does nothing, and LockRegion, UnlockRegion and Clone throw NotSupportedException.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

namespace MITETOR.Utils.Client.IO
{
    /// <summary>
    /// Exposes a .NET stream to COM as an IStream. Stat reports StreamName as the stream's name.
    /// </summary>
    public class ComIStreamWrapper : IStream
    {
        /// <summary>
        /// These are the COM values for a stream-type STATSTG and for the Stat flag that leaves the
        /// name out.
        /// </summary>
        private const int STGTY_STREAM = 2;
        private const int STATFLAG_NONAME = 1;

        #region Properties
        private Stream _source;
        protected Stream Source
        {
            get { return _source; }
            set { _source = value; }
        }

        private string _streamName;
        public string StreamName
        {
            get { return _streamName; }
            set { _streamName = value; }
        }
        #endregion

        public ComIStreamWrapper(Stream source)
        {
            Source = source;
        }

        #region IStream Members
        /// <summary>
        /// Fills pv from index 0 with up to cb bytes. The count actually read can be smaller, and
        /// is 0 at the end of Source.
        /// </summary>
        public virtual void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int bytesRead = Source.Read(pv, 0, cb);
            if (pcbRead != IntPtr.Zero)
                Marshal.WriteInt32(pcbRead, bytesRead);
        }

        /// <summary>
        /// Reports cb as written because Stream.Write either writes every byte or throws.
        /// </summary>
        public virtual void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            Source.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero)
                Marshal.WriteInt32(pcbWritten, cb);
        }

        // STREAM_SEEK_SET/CUR/END have the values of SeekOrigin.Begin/Current/End.
        public virtual void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            long position = Source.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
                Marshal.WriteInt64(plibNewPosition, position);
        }

        public virtual void SetSize(long libNewSize)
        {
            Source.SetLength(libNewSize);
        }

        public virtual void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            // Example with cb = 100000: the first pass asks for 81920 bytes and the second for
            // min(81920, 18080) = 18080.
            byte[] buffer = new byte[81920];
            long copied = 0;
            while (copied < cb)
            {
                int bytesRead = Source.Read(buffer, 0, (int)Math.Min(buffer.Length, cb - copied));
                if (bytesRead == 0)
                    break;
                // The target gets an array of exactly bytesRead bytes on a short read. A full read
                // hands over the buffer itself, with no copy.
                byte[] chunk = buffer;
                if (bytesRead < buffer.Length)
                {
                    chunk = new byte[bytesRead];
                    Array.Copy(buffer, chunk, bytesRead);
                }
                // The target's written count is not asked for, so a partial write by pstm goes
                // unnoticed.
                pstm.Write(chunk, bytesRead, IntPtr.Zero);
                copied += bytesRead;
            }
            // Both counts report the same total. It is less than cb when Source ended first.
            if (pcbRead != IntPtr.Zero)
                Marshal.WriteInt64(pcbRead, copied);
            if (pcbWritten != IntPtr.Zero)
                Marshal.WriteInt64(pcbWritten, copied);
        }

        /// <summary>
        /// grfCommitFlags is ignored.
        /// </summary>
        public virtual void Commit(int grfCommitFlags)
        {
            Source.Flush();
        }

        // The wrapped stream is written directly, so there is nothing to revert.
        public virtual void Revert()
        {
        }

        public virtual void LockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        public virtual void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        public virtual void Stat(out STATSTG pstatstg, int grfStatFlag)
        {
            pstatstg = new STATSTG();
            pstatstg.type = STGTY_STREAM;
            // A stream that cannot seek reports size 0, since Length would throw on it.
            pstatstg.cbSize = Source.CanSeek ? Source.Length : 0;
            // The name is filled in unless the caller set the STATFLAG_NONAME bit. The other
            // STATSTG fields keep their defaults.
            if ((grfStatFlag & STATFLAG_NONAME) == 0)
                pstatstg.pwcsName = StreamName;
        }

        public virtual void Clone(out IStream ppstm)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
