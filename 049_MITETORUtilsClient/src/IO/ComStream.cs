/*
 * Presents a COM IStream as a .NET Stream by passing each call to _stream. CanRead, CanSeek and
 * CanWrite always return true without asking the COM stream. Length comes from Stat, and Position
 * comes from Seek. Read and Seek get their results back through unmanaged memory that is allocated
 * for each call and freed in a finally block.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

namespace MITETOR.Utils.Client.IO
{
    /// <summary>
    /// Reads and writes a COM IStream through the .NET Stream API.
    /// </summary>
    public class ComStream : Stream
    {
        private const int STATFLAG_NONAME = 1;

        private readonly IStream _stream;

        public ComStream(IStream stream)
        {
            _stream = stream;
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override long Length
        {
            get
            {
                STATSTG stat;
                // Passing STATFLAG_NONAME means no name string comes back. Only cbSize is used.
                _stream.Stat(out stat, STATFLAG_NONAME);
                return stat.cbSize;
            }
        }

        public override long Position
        {
            // A move of 0 from the current position returns the position without changing it.
            get { return Seek(0, SeekOrigin.Current); }
            set { Seek(value, SeekOrigin.Begin); }
        }

        public override void Flush()
        {
            _stream.Commit(0);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // IStream.Read always fills from the start of the array. For a nonzero offset, the
            // bytes land in a temporary array first. Example: offset 10 and count 50 with 30 bytes
            // read puts them in buffer[10..39].
            byte[] target = offset == 0 ? buffer : new byte[count];
            IntPtr bytesReadPtr = Marshal.AllocHGlobal(sizeof(int));
            try
            {
                // Zeroing the count first means a stream that never writes it yields 0 bytes read.
                Marshal.WriteInt32(bytesReadPtr, 0);
                _stream.Read(target, count, bytesReadPtr);
                int bytesRead = Marshal.ReadInt32(bytesReadPtr);
                if (target != buffer)
                    Array.Copy(target, 0, buffer, offset, bytesRead);
                return bytesRead;
            }
            finally
            {
                Marshal.FreeHGlobal(bytesReadPtr);
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            byte[] source = buffer;
            // This copies the slice for the same reason as Read. Example: offset 4 and count 8
            // sends buffer[4..11].
            if (offset != 0)
            {
                source = new byte[count];
                Array.Copy(buffer, offset, source, 0, count);
            }
            _stream.Write(source, count, IntPtr.Zero);
        }

        // SeekOrigin.Begin/Current/End have the values of STREAM_SEEK_SET/CUR/END.
        public override long Seek(long offset, SeekOrigin origin)
        {
            // Holds the 8-byte new position that _stream.Seek writes.
            IntPtr positionPtr = Marshal.AllocHGlobal(sizeof(long));
            try
            {
                _stream.Seek(offset, (int)origin, positionPtr);
                return Marshal.ReadInt64(positionPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(positionPtr);
            }
        }

        public override void SetLength(long value)
        {
            _stream.SetSize(value);
        }
    }
}
