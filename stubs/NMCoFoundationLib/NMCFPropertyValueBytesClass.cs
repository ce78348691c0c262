// Stand-in for the native NMCoFoundation component's COM interop: the NMCFPropertyValueBytes coclass,
// a byte array property value kept in memory. Set copies the bytes in; Get copies them out into a
// new CoTaskMem block whose address it writes to the pointer given.
using System;
using System.Runtime.InteropServices;

namespace NMCoFoundationLib
{
    public class NMCFPropertyValueBytesClass : INMCFPropertyValueBytes
    {
        private byte[] _bytes = new byte[0];

        public void GetLength(out int length)
        {
            length = _bytes.Length;
        }

        public void Get(out int length, IntPtr data)
        {
            length = _bytes.Length;
            IntPtr block = Marshal.AllocCoTaskMem(Math.Max(length, 1));
            Marshal.Copy(_bytes, 0, block, length);
            Marshal.WriteIntPtr(data, block);
        }

        public unsafe void Set(int length, ref byte data)
        {
            var bytes = new byte[length];
            fixed (byte* source = &data)
            {
                Marshal.Copy(new IntPtr(source), bytes, 0, length);
            }
            _bytes = bytes;
        }
    }
}
