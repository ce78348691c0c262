/*
 * Fills the SIZE_IN_MB placeholder of the bound format string with the track length in megabytes.
 * When the length has a time code, it puts a two-digit minutes:seconds.frames code in front and
 * wraps the size text in parentheses.
 */
using System.Windows;
using Ellemex.Framework.Burn.ViewModel;

using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.Burn.UI
{
	internal class TrackLengthConverter : TrackMultiConverter
	{
		protected override string ConvertInternal(Track track, string format)
		{
			string sizeString = 
				format.NamedFormat(
					"SIZE_IN_MB", 
					ArithmeticsHelper.GetAsMegabytes(track.OverallLength.Bytes).ToString("N0")
				);
			// Seconds below zero mean the length has no time code, so only the size text is
			// returned.
			if (track.OverallLength.MinutesSecondsFrames.seconds > -1)
			{
				return track.OverallLength.MinutesSecondsFrames.minutes.ToString("D2") +
					":" +
					track.OverallLength.MinutesSecondsFrames.seconds.ToString("D2") +
					"." +
					track.OverallLength.MinutesSecondsFrames.frames.ToString("D2") +
					" (" +
					 sizeString + ")";
			}
			else
				return sizeString;
		}
	}
}
