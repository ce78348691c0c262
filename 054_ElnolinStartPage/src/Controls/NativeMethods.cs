namespace Elnolin.StartPage.Controls
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The user32 calls of the start page controls.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, SetWindowPosFlags uFlags);
    }
}
