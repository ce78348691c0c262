/*
 * Rounds byte counts up to whole megabytes: 1,048,577 bytes gives (1,048,577 + 1,048,575) /
 * 1,048,576 = 2, and 0 stays 0.
 */
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
    static class ArithmeticsHelper
    {
        #region internals

        internal static long GetAsMegabytes(long bytes)
        {
            return DivideRoundUp(bytes, 1048576L);
        }

        internal static long DivideRoundUp(long num, long denom)
        {
            return (num + denom - 1) / denom;
        }

        #endregion
    }
}
