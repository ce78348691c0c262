using System;
using System.Runtime.InteropServices;

namespace EvdaZa.ShellLib
{
	/// <summary>
	/// The shell32 and shlwapi calls and types that resolve the display name of a shell item.
	/// </summary>
	internal static class ShellApi
	{
		/// <summary>
		/// Flags of IShellFolder.GetDisplayNameOf.
		/// </summary>
		[Flags]
		public enum SHGNO : uint
		{
			SHGDN_NORMAL = 0x0000,
		}

		/// <summary>
		/// The string a shell folder returns: a type tag followed by a union of a string pointer,
		/// an offset and a MAX_PATH character buffer. Only StrRetToBSTR reads it, so the union is
		/// kept as room large enough on 32 and 64 bit (4 or 8 bytes before 520 bytes).
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 528)]
		public struct STRRET
		{
			public uint uType;
		}

		[DllImport("shell32.dll")]
		public static extern int SHBindToParent(IntPtr pidl, [MarshalAs(UnmanagedType.LPStruct)] Guid riid, out IntPtr ppv, ref IntPtr ppidlLast);

		[DllImport("shlwapi.dll")]
		public static extern int StrRetToBSTR(ref STRRET pstr, IntPtr pidl, [MarshalAs(UnmanagedType.BStr)] out string pbstr);
	}
}
