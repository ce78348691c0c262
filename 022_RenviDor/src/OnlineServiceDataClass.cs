/*
 * Creatable COM data object with only VARIANT property get and set, keyed by
 * NB_ONLINE_SERVICE_DATA enums. Both calls are forwarded to native code, and values cross as boxed
 * objects.
 */
namespace RenviDor
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("ED243787-EFA0-4298-85E4-E523BDBF0BE1"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class OnlineServiceDataClass : IOnlineServiceData, OnlineServiceData
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetProperty([In] NB_ONLINE_SERVICE_DATA_PROPERTY_TYPE eType);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetProperty([In] NB_ONLINE_SERVICE_DATA_PROPERTY_TYPE eType, [In, MarshalAs(UnmanagedType.Struct)] object vValue);
    }
}
