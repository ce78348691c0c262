/*
 * Renders a disc's free capacity as a time code in parentheses, minutes:seconds.frames, with each
 * part padded to two digits, e.g. (05:07.12).
 */
using System.Windows;

using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal class AvailableCapacityTimeCodeConverter : OpticalMediaConverter
	{
		protected override string ConvertInternal(OpticalMedia disc)
		{
			// Negative seconds mark a capacity that has no time code, so null is returned for
			// those, as for BD1024 and rewritable CDs.
			if (disc.CurrentDiscType == DiscType.BD1024 || disc.CurrentDiscType == DiscType.CD_Rewritable || disc.Capacity.freeCapacity.MinutesSecondsFrames.seconds < 0)
				return null;
			
			return "(" +
				disc.Capacity.freeCapacity.MinutesSecondsFrames.minutes.ToString("D2") + 
				":" + 
				disc.Capacity.freeCapacity.MinutesSecondsFrames.seconds.ToString("D2") + 
				"." + 
				disc.Capacity.freeCapacity.MinutesSecondsFrames.frames.ToString("D2") + 
				")";
		}
	}
}
