using System;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;
using System.IO;
using Ellemex.Framework.SmmBasics.Extensions;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    /// <summary>
    /// Encapsulates an IStream COM interface, providing a well-known .NET interface for accessing the IStream.
    /// </summary>
    public sealed class ComStreamAdapter : Stream
    {
        // A .NET interface type that describes the functionality of an IStream.
        //  The .NET interop layer carries out the mapping of the IStream to this interface. 
        // ************* beware: must not be the one defined in System namespace from cli!!!
        private IStream stream;
        // Unmanaged memory we allocate and free as necessary to make PInvoke work.
        private IntPtr pcbData = Marshal.AllocHGlobal(sizeof(Int64));
        /// <summary>
        /// Initializes a new instance of the ComStreamAdapter class, based on the encapsulated IStream.
        /// </summary>
        /// <param name="stream">The COM stream to wrap in a System.IO.Stream object.</param>
        public ComStreamAdapter(IStream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            this.stream = stream;
        }

        /// <summary>
        /// An object that does not implement IStream becomes null and is rejected with
        /// ArgumentNullException.
        /// </summary>
        public ComStreamAdapter(object stream) : this(stream as IStream)
        {
        }

        public override bool CanRead
        {
            get
            {
                System.Runtime.InteropServices.ComTypes.STATSTG stats;
                // STATFLAG_NONAME keeps Stat from allocating a name string that would then have to
                // be freed.
                stream.Stat(out stats, (int)STATFLAG.STATFLAG_NONAME);
                // Only the access bits are compared, so extra bits such as share flags are ignored.
                int access = stats.grfMode & unchecked((int)(STGM.STGM_WRITE | STGM.STGM_READWRITE));
                return access == (unchecked((int)(STGM.STGM_READ))) ||
                    access == (unchecked((int)(STGM.STGM_READWRITE)));
            }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get
            {
                System.Runtime.InteropServices.ComTypes.STATSTG stats;
                stream.Stat(out stats, (int)STATFLAG.STATFLAG_NONAME);
                int access = stats.grfMode & unchecked((int)(STGM.STGM_WRITE | STGM.STGM_READWRITE));
                return access == (unchecked((int)(STGM.STGM_WRITE))) ||
                    access == (unchecked((int)(STGM.STGM_READWRITE)));
            }
        }

        public override void Flush()
        {
            // Need to do nothing: the COM IStream doesn't provide the ability to flush uncommitted writes.
            // If a surrogate/caching mechanism is needed for unmanaged code, it must be provided externally to this class.
        }

        public override long Length
        {
            get
            {
                System.Runtime.InteropServices.ComTypes.STATSTG stat;
                stream.Stat(out stat, (int)STATFLAG.STATFLAG_NONAME);
                return stat.cbSize;
            }
        }

        public override long Position
        {
            get { return Seek(0, SeekOrigin.Current); }
            set { Seek(value, SeekOrigin.Begin); }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // IStream.Read always fills the array from its start, so only offset 0 is accepted.
            if (offset == 0)
            {
                try
                {
                    // pcbData is one shared 8-byte buffer for every out value, so an instance must
                    // not be used from several threads at once. Read reports a 32-bit count, which
                    // is read back below.
                    stream.Read(buffer, count, pcbData);
                }
                catch (COMException)
                {
                    // A failed COM read returns 0, which Stream callers take as end of stream.
                    return 0;
                }
                return Marshal.ReadInt32(pcbData);
            }
            else
            {
                throw new ArgumentOutOfRangeException("offset");
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            stream.Seek(offset, (Int32)origin, pcbData);
            // Seek writes the new position as 64 bits into the same buffer.
            return Marshal.ReadInt64(pcbData);
        }

        public override void SetLength(long value)
        {
            stream.SetSize(value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (offset == 0)
            {
                // The number of bytes written is not checked.
                stream.Write(buffer, count, pcbData);
            }
            else
            {
                throw new ArgumentOutOfRangeException("offset");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposing)
            {
                this.NotDisposedError();
            }
            else
            {
                if (pcbData != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pcbData);
                    pcbData = IntPtr.Zero;
                }
                // We can be called on the finalizer thread during shutdown.  
                // In that scenario the m_stream may be collected before we are run.
                if (stream != null)
                {
                    try
                    {
                        // If this isn't the same class factory that created the RCW for the IStream then this call will fail.
                        // This will occur when this stream is used to wrap a .NET istream, which in itself wraps a .NET Stream.
                        // When this happends the .NET COM callable wrapper will offer up its underliying IStream for unmarshaling and not the actual RCW of our original stream.
                        Marshal.ReleaseComObject(stream);
                        stream = null;
                    }
                    catch (ArgumentException)
                    {
                        // ReleaseComObject throws ArgumentException when the object is not a COM
                        // object. The exception is swallowed only for a StreamAdapter, which then
                        // stays referenced.
                        if (stream.GetType() != typeof(StreamAdapter))
                        {
                            throw;
                        }
                    }
                }
            }

            base.Dispose(disposing);
        }

        ~ComStreamAdapter()
        {
            this.Dispose(false);
        }
    };
}
