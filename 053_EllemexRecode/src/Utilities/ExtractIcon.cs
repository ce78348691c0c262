using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Ellemex.Recode.Utilities
{
    /// <summary>
    /// The icons the shell shows for files and drives.
    /// </summary>
    public static class ExtractIcon
    {
        private const uint SHGFI_ICON = 0x100;
        private const uint SHGFI_LARGEICON = 0x0;

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// The large shell icon of the path (e.g. a drive "D:\"); null when the shell gives none.
        /// </summary>
        public static Icon GetIcon(string path)
        {
            var info = new NativeMethods.SHFILEINFO();
            NativeMethods.SHGetFileInfo(path, 0, ref info, (uint)Marshal.SizeOf(info), SHGFI_ICON | SHGFI_LARGEICON);
            if (info.hIcon == IntPtr.Zero)
            {
                return null;
            }
            var icon = (Icon)Icon.FromHandle(info.hIcon).Clone();
            DestroyIcon(info.hIcon);
            return icon;
        }
    }
}
