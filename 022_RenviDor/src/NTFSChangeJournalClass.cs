/*
 * Creatable COM change-journal object with VARIANT property get and set and an IUnknown collection
 * getter, keyed by NB_NTFSCHANGEJOURNAL enums. The runtime forwards every call to native code, and
 * a failing HRESULT surfaces as an exception.
 */
namespace RenviDor
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("5032275B-D9B1-4196-843E-0FC2AA2591A4"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class NTFSChangeJournalClass : INTFSChangeJournal, NTFSChangeJournal
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetProperty([In] NB_NTFSCHANGEJOURNAL_PROPERTY_TYPE eType);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void SetProperty([In] NB_NTFSCHANGEJOURNAL_PROPERTY_TYPE eType, [In, MarshalAs(UnmanagedType.Struct)] object vValue);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetCollection([In] NB_NTFSCHANGEJOURNAL_COLLECTION_TYPE eType);
    }
}
