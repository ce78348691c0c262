/*
 * Wraps a native key-value item as a COM dual interface whose values are read and written one at a
 * time by property type, each travelling as a VARIANT.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
  [Guid("B5F911B4-C10B-4A25-ADA6-62FED62320DA")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface INBKeyValueItem
  {
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [DispId(1)]
    object GetProperty([In] NB_NBKEYVALUEITEM_PROPERTY_TYPE eType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    void SetProperty([In] NB_NBKEYVALUEITEM_PROPERTY_TYPE eType, [In] [MarshalAs(UnmanagedType.Struct)] object vValue);
  }
}
