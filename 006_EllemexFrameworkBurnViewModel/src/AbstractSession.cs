using System.Collections.ObjectModel;

namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// A session on a disc as the burn model reads it: its number, volume name, file system, size
	/// and tracks.
	/// </summary>
	public abstract class AbstractSession
	{
		public abstract string VolumeName { get; }

		public abstract int SessionIndex { get; }

		public abstract long SizeInByte { get; }

		public abstract FSInfo FileSystemInfo { get; }

		public abstract Collection<Track> Tracks { get; }
	}
}
