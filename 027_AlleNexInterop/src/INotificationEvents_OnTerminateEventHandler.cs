/*
 * Parameterless delegate matching INotificationEvents.OnTerminate; ComVisible(false) hides it from
 * COM.
 */
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComVisible(false)]
    public delegate void INotificationEvents_OnTerminateEventHandler();
}
