/*
 * Declares a single-method interface that returns the last notification's resource id as a uint;
 * NotificationProviderClass implements it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("D1642F6F-8F57-47A2-AF2B-69143F1BDD4B")]
    public interface INotificationProvider
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLastNotification(
            out uint resid);
    }
}
