/*
 * Dual COM interface, usable by vtable or IDispatch, returning three BSTR strings from the native
 * object.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("449EB01C-BA2F-4B4A-A3C4-4818AA6648DC")]
    public interface IVersionControl
    {
        /// <summary>
        /// DispIds 1 to 3 are what late-bound callers use, so they must match the native type
        /// library.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCompanyPath();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetApplicationName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetVersion();
    }
}
