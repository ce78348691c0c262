/*
 * Shows the track index padded to two digits, e.g. 7 becomes "07".
 */
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal class TrackNumberConverter : TrackConverter
	{
		protected override string ConvertInternal(Track track)
		{
			return track.TrackIndex.ToString("D2");
		}
	}
}
