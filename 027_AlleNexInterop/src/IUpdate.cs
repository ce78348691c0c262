/*
 * Declares the COM interface for a single update: its type, id, a bundle of details and its name,
 * plus a selection flag set through Select and read back through IsSelected.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("650610A4-0032-4746-895C-2C5FD86A4BFB")]
    public interface IUpdate
    {
        /// <summary>
        /// Because it takes an out uint, this overloads object.GetType() rather than hiding it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetType(
            out uint type);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetId(
            out Guid id);

        /// <summary>
        /// Only appid is a plain out; the rest are ref, so callers must initialise them before the
        /// call and then read the values written back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetUpdateInfo(
            out uint appid,
            [In, Out] ref Guid productcode,
            [In, Out] ref Guid upgradecode,
            [In, Out] ref uint versionupper, 
            [In, Out] ref uint versionlower,
            [In, Out] ref uint flags,
            [In, Out] ref uint size,
            [In, Out] ref uint selected);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Select(
            [In] uint enable);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsSelected(
            out uint selected);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetName(
            [MarshalAs(UnmanagedType.BStr)] out string name);
    }
}
