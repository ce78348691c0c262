/*
 * Drives a native remote host through a COM dual interface: properties go in and out as VARIANTs,
 * collections as IUnknown pointers, and Execute triggers an operation chosen by an operation type.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
  [Guid("E2AFBEB4-805D-4C5F-8E6C-EF3F6948CE77")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface INBRemoteHost
  {
    /// <summary>
    /// The setter comes before the getter here, unlike the sibling interfaces; vtable-bound calls
    /// use declaration order, so reordering these members would call the wrong native slot.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    void SetProperty(
      [In] NB_REMOTE_HOST_PROPERTY_TYPE eType,
      [In] [MarshalAs(UnmanagedType.Struct)] object vValue);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [DispId(2)]
    object GetProperty([In] NB_REMOTE_HOST_PROPERTY_TYPE eType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(3)]
    void SetCollection(
      [In] NB_REMOTE_HOST_COLLECTION_TYPE eType,
      [In] [MarshalAs(UnmanagedType.IUnknown)] object pCollection);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IUnknown)]
    [DispId(4)]
    object GetCollection([In] NB_REMOTE_HOST_COLLECTION_TYPE eType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(5)]
    void Execute([In] NB_REMOTE_HOST_OPERATION_TYPE eType);
  }
}
