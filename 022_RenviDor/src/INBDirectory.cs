/*
 * Walks a directory tree built by the engine: each node carries the entry data of
 * INBDirectoryEntry plus links to a next node and a child node, a child test and a file count. The
 * interface is IUnknown-based with no DispIds, so calls go only through the vtable in declaration
 * order.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [ComImport, Guid("D59F0BF8-E87E-4DF8-8922-D7B340105F95"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INBDirectory : INBDirectoryEntry
    {
        /// <summary>
        /// A ComImport interface does not inherit its base's vtable slots, so the ten
        /// INBDirectoryEntry methods are repeated here, in the same order, before the new ones;
        /// reordering or dropping one shifts every later slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetWinName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDosName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        Int64 GetFileSize();

        [MethodImpl(MethodImplOptions.InternalCall)]
        bool IsDirectory();

        [MethodImpl(MethodImplOptions.InternalCall)]
        uint GetFileAttribute();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetCreateDate();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetModifiedDate();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPath();

        [MethodImpl(MethodImplOptions.InternalCall)]
        UInt32 GetRestoreFlags();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetRestoreFlags([In] UInt32 dwFlags);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        INBDirectory GetNext();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        INBDirectory GetChild();

        [MethodImpl(MethodImplOptions.InternalCall)]
        bool HasChild();

        [MethodImpl(MethodImplOptions.InternalCall)]
        Int64 GetFilesCounts();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        INBDirectory GetChildForGenerateDirTree();
    }
}
