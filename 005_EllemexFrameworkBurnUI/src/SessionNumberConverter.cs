/*
 * Shows the session index padded to two digits, e.g. 3 becomes "03".
 */
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal class SessionNumberConverter : SessionConverter
	{
		protected override string ConvertInternal(AbstractSession session)
		{
			return session.SessionIndex.ToString("D2");
		}
	}
}
