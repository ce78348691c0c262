/*
 * Shows a file on a remote service, reached through ServiceClient and FileService, as a read-only
 * COM IStream. The constructor fetches the file's size and modification time once. Read fetches
 * bytes from the tracked position and advances it. Seek moves that position within zero to
 * fileSize. Stat reports the cached values. Members that would write, lock, copy, commit or clone
 * throw NotImplementedException.
 */
namespace DesktopClientLib.Services
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using DesktopClientLib.ServiceHttpClient;
    using System.Runtime.InteropServices.ComTypes;

    [System.Runtime.InteropServices.ComVisible(true)]
    public class ComStreamWrapper : System.Runtime.InteropServices.ComTypes.IStream, IStreamWrapperDisposable
    {
        /// <summary>
        /// Put in front of filePath to build the name that Stat reports.
        /// </summary>
        private const string schema = "wifi://host";
        private string filePath;
        private ServiceClient client;
        /// <summary>
        /// Byte offset of the next Read; only Read and Seek change it.
        /// </summary>
        private long currentPosition;
        private long fileSize;
        /// <summary>
        /// Milliseconds since the Unix epoch, as Stat interprets it; size and time are cached, so
        /// later changes to the remote file are not seen.
        /// </summary>
        private long modifiedTime;
        private string deviceSerialNumber;

        public ComStreamWrapper(ServiceClient client, string filePath)
        {
            this.filePath = filePath;
            this.client = client;
            // Nothing here catches exceptions, so a failure in this call makes the constructor
            // fail.
            FileAttributes attributes = FileService.getFileAttibutes(client, filePath, null);
            fileSize = attributes.length;
            modifiedTime = attributes.lastModified;
        }

        public void Clone(out System.Runtime.InteropServices.ComTypes.IStream ppstm)
        {
            throw new System.NotImplementedException();
        }

        public void Commit(int grfCommitFlags)
        {
            throw new System.NotImplementedException();
        }

        public void CopyTo(System.Runtime.InteropServices.ComTypes.IStream pstm, long cb, System.IntPtr pcbRead, System.IntPtr pcbWritten)
        {
            throw new System.NotImplementedException();
        }

        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Read up to count bytes into an array. 
        /// Number of bytes that are actually read is returned. 
        /// After reading is finished, position of the stream is advanced by the number of bytes that were read.
        /// </summary>
        /// <param name="pv">Buffer that is filled with the data read from the stream.</param>
        /// <param name="cb">Maximum number of bytes to read.</param>
        /// <param name="pcbRead">Actual number of bytes read.</param>
        public void Read(byte[] pv, int cb, System.IntPtr pcbRead)
        {
            Stream stream = null;
            try
            {
                // Asks the service for up to cb bytes starting at currentPosition.
                stream = FileService.read(client, filePath, currentPosition, cb, null);
            }
            catch (ServiceClientException)
            {
                // On a service error, reports zero bytes read and leaves the position where it
                // was, instead of passing an error back to the COM caller.
                if (pcbRead != IntPtr.Zero)
                {
                    Marshal.StructureToPtr(0, pcbRead, false);
                }
                if (stream != null)
                {
                    stream.Close();
                }
                return;
            }

            int bytesRead;
            int count = 0;
            // Loops because one Stream.Read can return fewer bytes than asked; it stops at end of
            // data or once cb bytes are in pv. E.g. cb 4096 arriving as 1500, 1500 and 1096 gives
            // count 4096.
            while (0 < (bytesRead = stream.Read(pv, count, cb - count)))
            {
                count += bytesRead;
            }
            stream.Close();
            currentPosition += count;
            if (pcbRead != IntPtr.Zero)
            {
                // Writes count as a 32-bit value into the caller's byte-count slot.
                Marshal.StructureToPtr(count, pcbRead, false);
            }
        }

        public void Revert()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Set current position in the stream.
        /// </summary>
        /// <param name="dlibMove">Offset.</param>
        /// <param name="dwOrigin">Origin.</param>
        /// <param name="plibNewPosition">Set to new position.</param>
        public void Seek(long dlibMove, int dwOrigin, System.IntPtr plibNewPosition)
        {
            // SET is absolute, CUR is relative to the current position and END is relative to
            // fileSize; any other origin leaves the position unchanged.
            if (dwOrigin == (int)STREAM_SEEK.SET)
            {
                currentPosition = dlibMove;
            }
            else if (dwOrigin == (int)STREAM_SEEK.CUR)
            {
                currentPosition += dlibMove;
            }
            else if (dwOrigin == (int)STREAM_SEEK.END)
            {
                currentPosition = fileSize + dlibMove;
            }

            // Clamps position
            if (currentPosition > fileSize || currentPosition < 0)
            {
                // A negative or past-end position goes to fileSize, not to the nearest bound; e.g.
                // with size 100, SET to -5 and SET to 150 both give 100.
                currentPosition = fileSize;
            }
            if (plibNewPosition != IntPtr.Zero)
            {
                // Writes the new position as a 64-bit value.
                Marshal.StructureToPtr(currentPosition, plibNewPosition, false);
            }
        }

        public void SetSize(long libNewSize)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Fills STATSTG structure with information about this file.
        /// </summary>
        /// <param name="pstatstg">Structure that contains file information.</param>
        /// <param name="grfStatFlag">File information flag (not used).</param>
        public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
        {
            System.Runtime.InteropServices.ComTypes.STATSTG stats = new System.Runtime.InteropServices.ComTypes.STATSTG();
            stats.cbSize = fileSize;
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            time = time.AddMilliseconds(modifiedTime);
            // The DateTime starts with unspecified kind, so ToLocalTime treats it as UTC, and
            // ToFileTime converts the local result back to UTC; the offset cancels out.
            time = time.ToLocalTime();
            System.Runtime.InteropServices.ComTypes.FILETIME atime = new System.Runtime.InteropServices.ComTypes.FILETIME();
            long fileTime = time.ToFileTime();
            // Splits the 64-bit file time into the low and high 32-bit halves that FILETIME holds.
            atime.dwLowDateTime = (int)(fileTime & 0x00000000FFFFFFFF);
            atime.dwHighDateTime = (int)(fileTime >> 32);
            // Only one timestamp is known, so access, creation and modification times are all set
            // to it.
            stats.atime = atime;
            stats.ctime = atime;
            stats.mtime = atime;
            stats.pwcsName = schema + filePath;
            pstatstg = stats;
        }

        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new System.NotImplementedException();
        }

        public void Write(byte[] pv, int cb, System.IntPtr pcbWritten)
        {
            throw new System.NotImplementedException();
        }

        public void Dispose()
        {
            System.Runtime.InteropServices.Marshal.Release(System.Runtime.InteropServices.Marshal.GetIUnknownForObject(this));
            System.GC.SuppressFinalize(this);
        }
    }

    public static class TimeHelper
    {
        /// <summary>
        /// Adds unixTime milliseconds to the Unix epoch and returns a Windows file time in
        /// 100-nanosecond units; because the DateTime has unspecified kind, ToFileTime treats it as
        /// local, so unlike Stat the result shifts by the local UTC offset.
        /// </summary>
        public static long UnixTimeToLocalTime(long unixTime)
        {
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            time = time.AddMilliseconds(unixTime);
            return time.ToFileTime();
        }
    }
}
