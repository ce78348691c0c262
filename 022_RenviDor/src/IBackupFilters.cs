/*
 * Reads and writes a backup filter set's settings through two enum-keyed channels: scalar values
 * as VARIANTs via GetProperty and SetProperty, and collections as bare COM objects via
 * GetCollection and SetCollection.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [ComImport, Guid("A288AAA4-D96E-44F0-81E7-2071198B43D4"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IBackupFilters
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty(
            [In] NB_BACKUPFILTERS_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetProperty(
            [In] NB_BACKUPFILTERS_PROPERTY_TYPE eType,
            [In, MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetCollection(
            [In] NB_BACKUPFILTERS_COLLECTION_TYPE eType);

        /// <summary>
        /// SetCollection is DispId 5, not 4, so late-bound callers must use that id; early-bound
        /// calls go through the vtable, where only declaration order counts.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void SetCollection(
            [In] NB_BACKUPFILTERS_COLLECTION_TYPE eType,
            [In, MarshalAs(UnmanagedType.IUnknown)] object pCollection);
    };
}
