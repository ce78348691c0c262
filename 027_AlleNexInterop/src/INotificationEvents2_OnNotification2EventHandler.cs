/*
 * Delegate matching INotificationEvents2.OnNotification2: id, flags, then the extra uint param.
 */
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComVisible(false)]
    public delegate void INotificationEvents2_OnNotification2EventHandler(
        [In] uint id,
        [In] uint flags,
        [In] uint param);
}
