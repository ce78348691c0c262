/*
 * Same enum-keyed pattern as the item interfaces, for the instance manager: VARIANT properties
 * read and written by type, and collections fetched as bare COM objects. Its events come through
 * the InstanceManager coclass interface, not from here.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [ComImport, Guid("6FE2DE54-F921-48D8-ABD8-7EF15CC25C84"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IInstanceManager
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty(
            [In] NB_INSTANCE_MANAGER_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetProperty(
            [In] NB_INSTANCE_MANAGER_PROPERTY_TYPE eType,
            [In, MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetCollection(
            [In] NB_INSTANCE_MANAGER_COLLECTION_TYPE eType);
    };
}
