/*
 * Declares the COM interface for proxy settings: a switch for manual configuration, a setter
 * taking host, port, user and password, and a getter that returns the switch state together with
 * the same four values.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("7559EF39-3602-4395-B5A8-657E1F3751E7")]
    public interface IProxyConfig
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void EnableManualConfig(
            [In] int enabled);

        /// <summary>
        /// All four values cross as BSTRs, so the port is text rather than a number, and a null
        /// string is passed as a null BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetProxy(
            [In]
            [MarshalAs(UnmanagedType.BStr)]
            string proxyHost,
            [In]
            [MarshalAs(UnmanagedType.BStr)]
            string proxyPort,
            [In]
            [MarshalAs(UnmanagedType.BStr)]
            string proxyUser,
            [In]
            [MarshalAs(UnmanagedType.BStr)]
            string proxyPass);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetProxy(
            out int bIsEnabled,
            [MarshalAs(UnmanagedType.BStr)] out string proxyHost,
            [MarshalAs(UnmanagedType.BStr)] out string proxyPort,
            [MarshalAs(UnmanagedType.BStr)] out string proxyUser,
            [MarshalAs(UnmanagedType.BStr)] out string proxyPass);
    }
}
