/*
 * Maps a COM class: new creates the object from the class Guid, GetLastNotification is forwarded
 * to it, and the source interface list lets the runtime wire up both notification event
 * interfaces.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComImport]
    [Guid("D0061135-7BA7-47E7-A308-21CDA390B7D1")]
    [ComSourceInterfaces("AlleNex.Interop.INotificationEvents\0AlleNex.Interop.INotificationEvents2\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    public class NotificationProviderClass : INotificationProvider, NotificationProvider, 
        INotificationEvents_Event, INotificationEvents2_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetLastNotification(out uint resid);
    }
}
