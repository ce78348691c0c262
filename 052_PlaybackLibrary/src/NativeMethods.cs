using System;
using System.Runtime.InteropServices;

namespace PlaybackLibrary
{
    internal static class NativeMethods
    {
        /// <summary>
        /// Creates a COM stream over a global memory handle (ole32).
        /// </summary>
        [DllImport("ole32.dll")]
        internal static extern int CreateStreamOnHGlobal(IntPtr hGlobal, [MarshalAs(UnmanagedType.Bool)] bool fDeleteOnRelease, out IntPtr ppstm);
    }
}
