/*
 * Shows the session count from the disc layout as plain text, or returns null for BD1024 discs.
 */
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal class SessionsCountConverter : OpticalMediaConverter
	{
		protected override string ConvertInternal(OpticalMedia disc)
		{
			if (disc.CurrentDiscType != DiscType.BD1024 )
			{
				int numSessions = disc.DiscLayout.numSessions;				
				return numSessions.ToString();
			}
			return null;
		}
	}
}
