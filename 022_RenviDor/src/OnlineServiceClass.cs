/*
 * Creatable COM online-service object. Properties and collections are set and read by enum key,
 * ExecuteQuery runs a query chosen by NB_ONLINE_QUERY_TYPE and returns a bool, and GetLastErrorMsg
 * returns a BSTR message.
 */
namespace RenviDor
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("CF182870-8EB6-4DF4-B6B6-BD6C254AD7F3"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class OnlineServiceClass : IOnlineService, OnlineService
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetProperty([In] NB_ONLINE_SERVICE_PROPERTY_TYPE eType);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void SetProperty([In] NB_ONLINE_SERVICE_PROPERTY_TYPE eType, [In, MarshalAs(UnmanagedType.Struct)] object vValue);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetCollection([In] NB_ONLINE_COLLECTION_TYPE eType);
        /// <summary>
        /// The collection goes across as a raw IUnknown pointer, so no type check happens on the
        /// managed side.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetCollection([In] NB_ONLINE_COLLECTION_TYPE eType, [In, MarshalAs(UnmanagedType.IUnknown)] object pCollection);
        /// <summary>
        /// Without MarshalAs, the bool result marshals as a VARIANT_BOOL in COM interop.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern bool ExecuteQuery([In] NB_ONLINE_QUERY_TYPE eType);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetLastErrorMsg();
    }
}
