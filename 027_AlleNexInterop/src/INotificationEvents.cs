/*
 * Declares the notification callback interface: OnNotification passes an id with uint flags, and
 * OnTerminate carries no data. NotificationProviderClass names it as an event source.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("08D48954-8763-4776-9D44-52FB27489223")]
    public interface INotificationEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnNotification(
            [In] uint id,
            [In] uint flags);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnTerminate();
    }
}
