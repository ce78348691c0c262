/*
 * Gives access to a native profile through a COM dual interface: scalar settings pass as VARIANTs
 * keyed by a property type, while whole collections pass as raw IUnknown pointers keyed by a
 * collection type.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
  [Guid("53F80A05-0B2A-4633-A223-0F88D1C84193")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface INBProfile
  {
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [DispId(1)]
    object GetProperty([In] NB_PROFILE_PROPERTY_TYPE eType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    void SetProperty([In] NB_PROFILE_PROPERTY_TYPE eType, [In] [MarshalAs(UnmanagedType.Struct)] object vValue);

    /// <summary>
    /// The caller gets an untyped object and must cast it to, or query it for, the collection
    /// interface it expects.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IUnknown)]
    [DispId(3)]
    object GetCollection([In] NB_PROFILE_COLLECTION_TYPE eType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(4)]
    void SetCollection([In] NB_PROFILE_COLLECTION_TYPE eType, [In] [MarshalAs(UnmanagedType.IUnknown)] object pCollection);
  }
}
