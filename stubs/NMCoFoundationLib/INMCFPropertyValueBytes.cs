// Stand-in for the native NMCoFoundation component's COM interop: INMCFPropertyValueBytes, a byte
// array property value. Get hands out a copy in a block from CoTaskMemAlloc that the caller owns,
// writing its address to the pointer given.
using System;

namespace NMCoFoundationLib
{
    public interface INMCFPropertyValueBytes
    {
        void GetLength(out int length);
        void Get(out int length, IntPtr data);
        void Set(int length, ref byte data);
    }
}
