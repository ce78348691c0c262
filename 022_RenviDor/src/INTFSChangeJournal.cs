/*
 * Reads and writes settings of a native NTFS change journal object through a COM dual interface,
 * with values as VARIANTs; collections can be fetched as IUnknown but, with no setter here, not
 * replaced.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
  [Guid("BF667D81-3B9E-425C-9E6F-2DB0265387AF")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface INTFSChangeJournal
  {
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [DispId(1)]
    object GetProperty([In] NB_NTFSCHANGEJOURNAL_PROPERTY_TYPE eType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    void SetProperty([In] NB_NTFSCHANGEJOURNAL_PROPERTY_TYPE eType, [In] [MarshalAs(UnmanagedType.Struct)] object vValue);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IUnknown)]
    [DispId(3)]
    object GetCollection([In] NB_NTFSCHANGEJOURNAL_COLLECTION_TYPE eType);
  }
}
