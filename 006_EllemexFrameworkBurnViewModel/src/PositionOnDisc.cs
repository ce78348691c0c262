namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// A position or length on a disc, kept in sectors and read as bytes or as a CD time code.
	/// Audio sectors hold 2352 bytes, data sectors 2048. Without the time format the time code is
	/// -1:-1.-1, which the converters take as "no time code".
	/// </summary>
	public class PositionOnDisc
	{
		private const int AudioSectorSize = 2352;
		private const int DataSectorSize = 2048;
		private const int FramesPerSecond = 75;
		/// <summary>
		/// A CD address starts 2 seconds (150 frames) after the start of the program area, so
		/// sector 0 is at 00:02.00.
		/// </summary>
		private const int StartAddressOffset = 150;

		private readonly bool _useTimeFormat;
		private readonly bool _isAudio;
		private readonly bool _isStartPosition;

		public PositionOnDisc(bool useTimeFormat, bool isAudio, bool isStartPosition = false)
		{
			_useTimeFormat = useTimeFormat;
			_isAudio = isAudio;
			_isStartPosition = isStartPosition;
		}

		public long Sectors
		{
			get;
			set;
		}

		public long Bytes
		{
			get { return Sectors * (_isAudio ? AudioSectorSize : DataSectorSize); }
		}

		public MinutesSecondsFrames MinutesSecondsFrames
		{
			get
			{
				if (!_useTimeFormat)
				{
					return new MinutesSecondsFrames { minutes = -1, seconds = -1, frames = -1 };
				}

				long frames = Sectors + (_isStartPosition ? StartAddressOffset : 0);
				return new MinutesSecondsFrames
				{
					minutes = (int)(frames / (FramesPerSecond * 60)),
					seconds = (int)(frames / FramesPerSecond % 60),
					frames = (int)(frames % FramesPerSecond)
				};
			}
		}
	}
}
