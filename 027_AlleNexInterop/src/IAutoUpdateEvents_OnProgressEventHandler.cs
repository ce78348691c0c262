/*
 * Delegate matching IAutoUpdateEvents.OnProgress, carrying a single uint value.
 */
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComVisible(false)]
    public delegate void IAutoUpdateEvents_OnProgressEventHandler(
        [In] uint value);
}
