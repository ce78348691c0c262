using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.Burn.ViewModel
{
    /// <summary>
    /// The Win32 SHFILEINFO structure filled by Win32.SHGetFileInfo (ANSI form, as that import
    /// sets no CharSet).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SHFILEINFO
    {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }
}
