/*
 * Parameterless delegate matching IAutoUpdateEvents2.OnProgressFinish2; ComVisible(false) keeps it
 * out of COM.
 */
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComVisible(false)]
    public delegate void IAutoUpdateEvents2_OnProgressFinish2EventHandler();
}
