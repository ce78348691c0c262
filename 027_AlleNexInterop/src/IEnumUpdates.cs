/*
 * Declares a COM enumerator over update objects with Next, Skip, Reset and Clone, plus a call that
 * returns a group name and a size.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("D62E36C9-F3DB-492C-AE37-3BF2BCBDAF52")]
    public interface IEnumUpdates
    {
        /// <summary>
        /// A success HRESULT other than S_OK raises no exception, so the number of items actually
        /// fetched has to be read from pceltFetched.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Next(
            [In] uint celt,
            [MarshalAs(UnmanagedType.Interface)] out Update rgelt,
            out uint pceltFetched);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Skip(
            [In] uint celt);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Reset();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clone(
            [MarshalAs(UnmanagedType.Interface)] ref EnumUpdates ppenum);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSystemComponents(
            [MarshalAs(UnmanagedType.BStr)] out string groupname,
            out uint size);
    }
}
