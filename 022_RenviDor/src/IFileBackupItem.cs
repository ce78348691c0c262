/*
 * Same three-member shape as IDriveBackupItem, keyed by the file-item enums: VARIANT properties in
 * both directions and collections read as bare COM objects.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [ComImport, Guid("8BA9D051-172D-42EF-9CD3-D77D921B5AF8"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IFileBackupItem
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty(
            [In] NB_FILEBACKUPITEM_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetProperty(
            [In] NB_FILEBACKUPITEM_PROPERTY_TYPE eType,
            [In, MarshalAs(UnmanagedType.Struct)] object vValue);

        /// <summary>
        /// The returned object is a runtime callable wrapper; a cast to a ComImport interface such
        /// as INBCollection asks it for that IID and throws InvalidCastException if it is not
        /// supported.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetCollection(
            [In] NB_FILEBACKUPITEM_COLLECTION_TYPE eType);
    };
}
