/*
 * A generic engine collection of VARIANT values, addressed by 64-bit index: count, read by index,
 * append, remove by index and clear. Loops over it should use ulong, since GetCount returns and At
 * takes UInt64.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [ComImport, Guid("A39D03B7-92A0-470F-A050-532D736C46DD"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface INBCollection
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        UInt64 GetCount();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object At([In] UInt64 uIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Add([In, MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void Remove([In] UInt64 uIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void Clear();
    };
}
