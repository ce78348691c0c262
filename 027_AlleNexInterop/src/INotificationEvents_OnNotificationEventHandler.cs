/*
 * Delegate matching INotificationEvents.OnNotification, passing an id and uint flags.
 */
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComVisible(false)]
    public delegate void INotificationEvents_OnNotificationEventHandler(
        [In] uint id,
        [In] uint flags);
}
