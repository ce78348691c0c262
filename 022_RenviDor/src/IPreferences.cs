/*
 * Reads and writes native preferences through a COM dual interface, with values as VARIANTs and
 * collections as IUnknown pointers, each keyed by a type; Save takes no arguments.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
  [Guid("D91E1B11-8DB7-49A8-BC24-3ABF0E332E29")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface IPreferences
  {
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [DispId(1)]
    object GetProperty([In] NB_PREFERENCES_PROPERTY_TYPE eType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    void SetProperty([In] NB_PREFERENCES_PROPERTY_TYPE eType, [In] [MarshalAs(UnmanagedType.Struct)] object vValue);

    /// <summary>
    /// This collection type parameter lacks [In], but an enum passed by value is input only either
    /// way, so marshalling is unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(3)]
    [return: MarshalAs(UnmanagedType.IUnknown)]
    object GetCollection(NB_PREFERENCES_COLLECTION_TYPE eType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(4)]
    void SetCollection(NB_PREFERENCES_COLLECTION_TYPE eType, [In] [MarshalAs(UnmanagedType.IUnknown)] object pCollection);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(5)]
    void Save();
  }
}
