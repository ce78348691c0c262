/*
 * Describes one disc session: its index, volume name, file-system info and track list. The
 * overridden read-only properties return backing properties that only this assembly can set, and
 * the size is derived by summing the bytes of every track.
 */
using System.Collections.ObjectModel;
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
	class Session : AbstractSession
	{

		/// <summary>
		/// Without an index argument, the session index keeps the default 0.
		/// </summary>
		internal Session()
		{
			_Tracks = new Collection<Track>();
		}

		internal Session(int index)
		{
			_SessionIndex = index;
			_Tracks = new Collection<Track>();
		}

		public override string VolumeName
		{
			get { return _VolumeName; }
		}
		public string _VolumeName { get; internal set; }

		public override int SessionIndex
		{
			get { return _SessionIndex; }
		}
		public int _SessionIndex { get; internal set; }

		public override long SizeInByte
		{
			get
			{
				// Example: tracks of 1000 and 2048 bytes give 3048; an empty list returns 0, the
				// same result the loop would give.
				long Sum = 0;
				// if there are no tracks there are no sessions either (there's always the empty track even for sessions without any data)
				if (Tracks.Count == 0)
				{
					return 0;
				}
				foreach (Track track in Tracks)
				{
					Sum += track.OverallLength.Bytes;
				}

				return Sum;
			}
		}

		public override ViewModel.FSInfo FileSystemInfo
		{
			get { return _FileSystemInfo; }
		}
		public FSInfo _FileSystemInfo { get; internal set; }

		public override Collection<Track> Tracks
		{
			get { return _Tracks; }
		}
		public Collection<Track> _Tracks { get; internal set; }
	}
}
