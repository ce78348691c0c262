/*
 * Delegate matching IAutoUpdateEvents2.OnStateChanged2, receiving the old state first, then the
 * new one.
 */
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComVisible(false)]
    public delegate void IAutoUpdateEvents2_OnStateChanged2EventHandler(
        [In] uint oldstate,
        [In] uint newstate);
}
