/*
 * Fronts a native online service through a COM dual interface: settings and collections are read
 * and written through typed getters and setters, ExecuteQuery runs a query chosen by type and
 * reports success as a bool, and GetLastErrorMsg returns a message string.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
  [Guid("CA19EE76-97A2-4AB8-AD8B-105A575DC529")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface IOnlineService
  {
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [DispId(1)]
    object GetProperty([In] NB_ONLINE_SERVICE_PROPERTY_TYPE eType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    void SetProperty([In] NB_ONLINE_SERVICE_PROPERTY_TYPE eType, [In] [MarshalAs(UnmanagedType.Struct)] object vValue);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IUnknown)]
    [DispId(3)]
    object GetCollection([In] NB_ONLINE_COLLECTION_TYPE eType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(4)]
    void SetCollection([In] NB_ONLINE_COLLECTION_TYPE eType, [In] [MarshalAs(UnmanagedType.IUnknown)] object pCollection);

    /// <summary>
    /// The bool is marshalled as a VARIANT_BOOL by default, and a failing HRESULT still throws
    /// rather than coming back as false.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(5)]
    bool ExecuteQuery([In] NB_ONLINE_QUERY_TYPE eType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    [DispId(6)]
    string GetLastErrorMsg();
  }
}
