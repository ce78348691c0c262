/*
 * Parameterless delegate matching IAutoUpdateEvents.OnProgressFinish, hidden from COM by
 * ComVisible(false).
 */
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComVisible(false)]
    public delegate void IAutoUpdateEvents_OnProgressFinishEventHandler();
}
