/*
 * Delegate matching IAutoUpdateEvents.OnStateChanged, with the old state before the new state.
 */
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComVisible(false)]
    public delegate void IAutoUpdateEvents_OnStateChangedEventHandler(
        [In] uint oldstate,
        [In] uint newstate);
}
