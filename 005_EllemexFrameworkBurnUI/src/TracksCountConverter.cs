/*
 * Shows the track count from the disc layout as plain text, or returns null for BD1024 discs.
 */
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal class TracksCountConverter : OpticalMediaConverter
	{
		protected override string ConvertInternal(OpticalMedia disc)
		{
			if (disc.CurrentDiscType != DiscType.BD1024 )
			{
				int numTracks = disc.DiscLayout.numTracks;				
				return numTracks.ToString();
			}
			return null;
		}
	}
}
