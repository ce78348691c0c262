using System;

namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// This class represents an audio / data track on optical media.
	/// It contains the type of the track and the length used on disc.
	/// 
	///<para>
	///	  A session can contain multiple tracks, where every track is
	///   data or audio.
	///</para>
	///<para>
	///   If the medium itself does not have session information, one
	///   artificial session is created.
	///</para>
	///<para>
	///  A Track is used for AudioCD, MixedMode, CDExtra or MultiSession DATA.
	///</para>
	/// </summary>
	public class Track
	{
		/// <summary>
		/// Lengths and start are wrapped as PositionOnDisc in the requested format; only AudioMode
		/// tracks are marked as audio, and the start position gets the extra constructor flag.
		/// </summary>
		public Track(int startSector, long readableLengthInSectors, long overallLengthInSectors, TrackType type, int trackIndex, bool useTimeFormat)
		{
			_trackIndex = trackIndex;
			_trackType = type;

			bool isAudio = false;
			if (type == TrackType.AudioMode)
				isAudio = true;

			_readableLength = new PositionOnDisc(useTimeFormat, isAudio) { Sectors = readableLengthInSectors };
			_overallLength = new PositionOnDisc(useTimeFormat, isAudio) { Sectors = overallLengthInSectors };
			_startSector = new PositionOnDisc(useTimeFormat, isAudio, true) { Sectors = startSector };
		}

		public int TrackIndex
		{
			get { return _trackIndex; }
			private set { _trackIndex = value; }
		}

		public TrackType Type
		{
			get { return _trackType; }
			private set { _trackType = value; }
		}

		public PositionOnDisc ReadableLength
		{
			get { return _readableLength; }
		}

		public PositionOnDisc OverallLength
		{
			get { return _overallLength; }
		}

		public PositionOnDisc StartSector
		{
			get { return _startSector; }
		}

		private PositionOnDisc _readableLength;
		private PositionOnDisc _overallLength;
		private PositionOnDisc _startSector;

		private TrackType _trackType;
		private int _trackIndex;
	}
}
