/*
 * Delegate matching IAutoUpdateEvents2.OnProgressInit2: progress type first, then min, max and
 * current values.
 */
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComVisible(false)]
    public delegate void IAutoUpdateEvents2_OnProgressInit2EventHandler(
        [In] uint ProgressType,
        [In] uint min,
        [In] uint max,
        [In] uint current);
}
