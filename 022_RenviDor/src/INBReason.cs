/*
 * Reads the type and value of a native reason object through a COM dual interface, each returned
 * as a VARIANT.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
  [Guid("C3FE9F3A-E360-4070-B588-C21FC21C4A73")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface INBReason
  {
    /// <summary>
    /// This hides object.GetType, so calling GetType on an INBReason reference reaches this COM
    /// method instead of returning a System.Type.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    [return: MarshalAs(UnmanagedType.Struct)]
    object GetType();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    [return: MarshalAs(UnmanagedType.Struct)]
    object GetValue();
  }
}
