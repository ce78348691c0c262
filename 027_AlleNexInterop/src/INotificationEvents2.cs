/*
 * Adds a second notification callback that carries a third uint, param; NotificationProviderClass
 * lists it as its second event source interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("8465817A-C91B-4842-978D-F79B9219F51B")]
    public interface INotificationEvents2
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnNotification2(
            [In] uint id,
            [In] uint flags,
            [In] uint param);
    }
}
