/*
 * Exposes a drive backup item's settings as enum-keyed VARIANT properties plus collections; unlike
 * IBackupFilters there is no SetCollection, so collections can only be fetched here.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [ComImport, Guid("AE3EF0E9-8C71-4220-8647-7346397D344E"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IDriveBackupItem
    {
        /// <summary>
        /// The VARIANT comes back boxed in object, and its runtime type depends on the value the
        /// engine returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty(
            [In] NB_DRIVEBACKUPITEM_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetProperty(
            [In] NB_DRIVEBACKUPITEM_PROPERTY_TYPE eType,
            [In, MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetCollection(
            [In] NB_DRIVEBACKUPITEM_COLLECTION_TYPE eType);
    };
}
