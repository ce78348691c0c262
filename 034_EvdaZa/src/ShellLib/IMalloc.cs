/*
 * COM import of the standard IMalloc allocator; PreserveSig keeps raw results, so a failed Alloc
 * returns IntPtr.Zero instead of throwing, and method order must match the native vtable.
 */
using System;
using System.Runtime.InteropServices;

namespace EvdaZa.ShellLib
{
    [ComImport()]
    [Guid("00000002-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IMalloc
    {
        [PreserveSig]
        IntPtr Alloc(uint cb);

        [PreserveSig]
        IntPtr Realloc(IntPtr pv, uint cb);

        [PreserveSig]
        void Free(IntPtr pv);

        [PreserveSig]
        uint GetSize(IntPtr pv);

        [PreserveSig]
        short DidAlloc(IntPtr pv);

        [PreserveSig]
        void HeapMinimize();
    }
}
