/*
 * Shows where a track starts. It uses a two-digit minutes:seconds.frames time code when the start
 * has one, and otherwise fills megabytes into the SIZE_IN_MB placeholder of the format string.
 */
using Ellemex.Framework.Burn.ViewModel;

using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.Burn.UI
{
	internal class TrackStartConverter : TrackMultiConverter
	{
		protected override string ConvertInternal(Track track, string format)
		{
			// Seconds of -1 or below mark a start sector that has no time code.
			if (track.StartSector.MinutesSecondsFrames.seconds > -1)
			{
				return
					track.StartSector.MinutesSecondsFrames.minutes.ToString("D2") +
					":" +
					track.StartSector.MinutesSecondsFrames.seconds.ToString("D2") +
					"." +
					track.StartSector.MinutesSecondsFrames.frames.ToString("D2");
			}
			else
			{		
				return format.NamedFormat(
					"SIZE_IN_MB", 
					ArithmeticsHelper.GetAsMegabytes(track.StartSector.Bytes).ToString("N0")
				);
			}
		}
	}
}
