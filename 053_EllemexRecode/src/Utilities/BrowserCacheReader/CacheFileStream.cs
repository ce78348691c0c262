using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

namespace Ellemex.Recode.Utilities.BrowserCacheReader
{
    /// <summary>
    /// The first "length" bytes of a file as a read-only COM stream; disposing it closes the file.
    /// </summary>
    internal sealed class CacheFileStream : IBrowserCacheFileStream
    {
        private const int STG_E_ACCESSDENIED = unchecked((int)0x80030005);
        private readonly Stream _stream;
        private readonly long _length;

        public CacheFileStream(Stream stream, long length)
        {
            _stream = stream;
            _length = length;
        }

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int count = (int)Math.Max(0, Math.Min(cb, _length - _stream.Position));
            int read = count > 0 ? _stream.Read(pv, 0, count) : 0;
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbRead, read);
            }
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            throw new COMException("The cache stream is read-only.", STG_E_ACCESSDENIED);
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            long position;
            switch ((SeekOrigin)dwOrigin)
            {
                case SeekOrigin.Current:
                    position = _stream.Position + dlibMove;
                    break;
                case SeekOrigin.End:
                    position = _length + dlibMove;
                    break;
                default:
                    position = dlibMove;
                    break;
            }
            _stream.Position = Math.Max(0, Math.Min(position, _length));
            if (plibNewPosition != IntPtr.Zero)
            {
                Marshal.WriteInt64(plibNewPosition, _stream.Position);
            }
        }

        public void SetSize(long libNewSize)
        {
            throw new COMException("The cache stream is read-only.", STG_E_ACCESSDENIED);
        }

        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            var buffer = new byte[81920];
            long total = 0;
            while (total < cb)
            {
                int count = (int)Math.Max(0, Math.Min(Math.Min(buffer.Length, cb - total), _length - _stream.Position));
                int read = count > 0 ? _stream.Read(buffer, 0, count) : 0;
                if (read <= 0)
                {
                    break;
                }
                pstm.Write(buffer, read, IntPtr.Zero);
                total += read;
            }
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt64(pcbRead, total);
            }
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt64(pcbWritten, total);
            }
        }

        public void Commit(int grfCommitFlags)
        {
        }

        public void Revert()
        {
        }

        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
        }

        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
        }

        public void Stat(out STATSTG pstatstg, int grfStatFlag)
        {
            pstatstg = new STATSTG { type = 2, cbSize = _length };
        }

        public void Clone(out IStream ppstm)
        {
            throw new COMException("The cache stream cannot be cloned.", STG_E_ACCESSDENIED);
        }

        public void Dispose()
        {
            _stream.Dispose();
        }
    }
}
