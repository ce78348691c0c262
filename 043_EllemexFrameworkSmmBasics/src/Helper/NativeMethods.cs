/*
 * P/Invoke declaration of mpr.dll's WNetGetConnection, which returns the remote network name
 * behind a local device name.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmBasics.Helper
{
    internal static class NativeMethods
    {
        /// <summary>
        /// length carries buffer capacity in characters.
        /// </summary>
        [DllImport("mpr.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern int WNetGetConnection([MarshalAs(UnmanagedType.LPWStr)] String localName, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder remoteName, ref int length);
    }
}
