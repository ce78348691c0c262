/*
 * Delegate matching IAutoUpdateEvents.OnProgressInit; argument order is type, min, max, current.
 */
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComVisible(false)]
    public delegate void IAutoUpdateEvents_OnProgressInitEventHandler(
        [In] uint ProgressType,
        [In] uint min,
        [In] uint max,
        [In] uint current);
}
