/*
 * Chooses a resource key: sessions with more than one track get the number-and-size key, and those
 * with zero or one track get the number-only key.
 */
using System.Windows;

using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal class TrackCountToResKeyConverter : SessionConverter
	{
		protected override string ConvertInternal(AbstractSession session)
		{
			if (session.Tracks.Count > 1)
				return "Ellemex.Framework.Burn.UI.SessionWithNumberAndSize";
			
			return "Ellemex.Framework.Burn.UI.SessionWithNumber";
		}
	}
}
