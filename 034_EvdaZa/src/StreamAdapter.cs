using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

namespace EvdaZa
{
	/// <summary>
	/// Presents a .NET stream as a COM IStream for the native components. Disposing the adapter
	/// closes the stream unless DetachOriginal handed it back to the caller first.
	/// </summary>
	public sealed class StreamAdapter : IStream, IDisposable
	{
		private const int E_ABORT = unchecked((int)0x80004004);
		private const int STG_E_INVALIDFUNCTION = unchecked((int)0x80030001);

		private Stream stream;
		private readonly Func<bool> progressCallback;

		public StreamAdapter(Stream stream)
			: this(stream, null)
		{
		}

		/// <param name="stream">The stream to present.</param>
		/// <param name="progressCallback">Called before each read; returning false cancels the
		/// native operation (E_ABORT).</param>
		public StreamAdapter(Stream stream, Func<bool> progressCallback)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");

			this.stream = stream;
			this.progressCallback = progressCallback;
		}

		public Stream OriginalStream
		{
			get { return stream; }
		}

		/// <summary>
		/// Hands the stream back to the caller, who then owns it: disposing the adapter no longer
		/// closes it.
		/// </summary>
		public Stream DetachOriginal()
		{
			var original = stream;
			stream = null;
			return original;
		}

		public void Dispose()
		{
			if (stream != null)
			{
				stream.Dispose();
				stream = null;
			}
		}

		private Stream Stream
		{
			get
			{
				if (stream == null)
					throw new ObjectDisposedException(GetType().Name);
				return stream;
			}
		}

		public void Read(byte[] pv, int cb, IntPtr pcbRead)
		{
			if (progressCallback != null && !progressCallback())
				throw new COMException("Cancelled by the caller.", E_ABORT);

			// A COM read fills as much of cb as the stream holds; a short count means the end.
			int total = 0;
			int read;
			while (total < cb && (read = Stream.Read(pv, total, cb - total)) > 0)
				total += read;
			if (pcbRead != IntPtr.Zero)
				Marshal.WriteInt32(pcbRead, total);
		}

		public void Write(byte[] pv, int cb, IntPtr pcbWritten)
		{
			Stream.Write(pv, 0, cb);
			if (pcbWritten != IntPtr.Zero)
				Marshal.WriteInt32(pcbWritten, cb);
		}

		public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
		{
			long position = Stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
			if (plibNewPosition != IntPtr.Zero)
				Marshal.WriteInt64(plibNewPosition, position);
		}

		public void SetSize(long libNewSize)
		{
			Stream.SetLength(libNewSize);
		}

		public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
		{
			var buffer = new byte[81920];
			long copied = 0;
			while (copied < cb)
			{
				int read = Stream.Read(buffer, 0, (int)Math.Min(buffer.Length, cb - copied));
				if (read <= 0)
					break;
				pstm.Write(buffer, read, IntPtr.Zero);
				copied += read;
			}
			if (pcbRead != IntPtr.Zero)
				Marshal.WriteInt64(pcbRead, copied);
			if (pcbWritten != IntPtr.Zero)
				Marshal.WriteInt64(pcbWritten, copied);
		}

		public void Commit(int grfCommitFlags)
		{
			Stream.Flush();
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

		public void Stat(out STATSTG pstatstg, int grfStatFlag)
		{
			pstatstg = new STATSTG
			{
				type = 2, // STGTY_STREAM
				cbSize = Stream.CanSeek ? Stream.Length : 0,
				grfMode = Stream.CanWrite ? (Stream.CanRead ? 2 : 1) : 0 // STGM_READWRITE, STGM_WRITE, STGM_READ
			};
		}

		public void Clone(out IStream ppstm)
		{
			throw new COMException("Clone is not supported.", STG_E_INVALIDFUNCTION);
		}
	}
}
