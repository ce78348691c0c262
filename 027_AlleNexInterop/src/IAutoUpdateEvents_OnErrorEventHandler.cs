/*
 * Delegate matching IAutoUpdateEvents.OnError; the code arrives as uint.
 */
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComVisible(false)]
    public delegate void IAutoUpdateEvents_OnErrorEventHandler(
        [In] uint code);
}
