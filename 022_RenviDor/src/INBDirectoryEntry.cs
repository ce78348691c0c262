/*
 * One file or folder entry from the engine: long and short names, size, directory flag,
 * attributes, creation and modification dates as VARIANTs, path, and restore flags that can be
 * read and set.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    #region Structures
    /// <summary>
    /// Slot order here is the contract for both this interface and INBDirectory, whose first ten
    /// methods copy it; the two must be edited together.
    /// </summary>
    [ComImport, Guid("4141F2A2-3753-447D-89AF-C63426CFE501"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INBDirectoryEntry
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetWinName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDosName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        long GetFileSize();

        [MethodImpl(MethodImplOptions.InternalCall)]
        bool IsDirectory();

        [MethodImpl(MethodImplOptions.InternalCall)]
        uint GetFileAttribute();

        /// <summary>
        /// Dates come back as boxed VARIANTs, so the caller converts them itself.
        /// </summary>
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
    };
    #endregion
}
