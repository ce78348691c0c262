/*
 * Shows the summed used capacity as a time code in parentheses, with minutes, seconds and frames
 * each padded to two digits.
 */
using System.Windows;

using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal class UsedCapacityTimeCodeConverter : OpticalMediaConverter
	{
		protected override string ConvertInternal(OpticalMedia disc)
		{
			// Returns null for BD1024, or when Capacity.usedCapacity has negative seconds. The
			// text itself is read from LogicalCapacity.usedCapacityAsSum.
			if (disc.CurrentDiscType == DiscType.BD1024 || disc.Capacity.usedCapacity.MinutesSecondsFrames.seconds < 0)
				return null;
			
			return "(" + 
				disc.LogicalCapacity.usedCapacityAsSum.MinutesSecondsFrames.minutes.ToString("D2") + 
				":" + 
				disc.LogicalCapacity.usedCapacityAsSum.MinutesSecondsFrames.seconds.ToString("D2") + 
				"." + 
				disc.LogicalCapacity.usedCapacityAsSum.MinutesSecondsFrames.frames.ToString("D2") + 
				")";
		}
	}
}
