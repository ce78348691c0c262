/*
 * Delegate matching IAutoUpdateEvents2.OnError2, taking the error code as uint.
 */
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComVisible(false)]
    public delegate void IAutoUpdateEvents2_OnError2EventHandler(
        [In] uint code);
}
