/*
 * Shows the session size as whole megabytes with group separators, e.g. "1,024".
 */
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal class SessionSizeConverter : SessionConverter
	{
		protected override string ConvertInternal(AbstractSession session)
		{
			return ArithmeticsHelper.GetAsMegabytes(session.SizeInByte).ToString("N0");
		}
	}
}
