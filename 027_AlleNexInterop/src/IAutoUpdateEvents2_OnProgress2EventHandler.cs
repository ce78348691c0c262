/*
 * Delegate matching IAutoUpdateEvents2.OnProgress2; receives one uint progress value.
 */
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComVisible(false)]
    public delegate void IAutoUpdateEvents2_OnProgress2EventHandler(
        [In] uint value);
}
