/*
 * Exposes per-property data of an online service behind a COM dual interface, read and written one
 * property at a time, with each value passed as a VARIANT keyed by a property type.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
  [Guid("CEB90F8A-0E8A-4ADD-A5B9-B48AAD06D205")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface IOnlineServiceData
  {
    [DispId(1)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    object GetProperty([In] NB_ONLINE_SERVICE_DATA_PROPERTY_TYPE eType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    void SetProperty([In] NB_ONLINE_SERVICE_DATA_PROPERTY_TYPE eType, [In] [MarshalAs(UnmanagedType.Struct)] object vValue);
  }
}
