// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// ComStream: reads the bytes of a COM stream from its position to its end.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ImageProcessLib
{
    internal static class ComStream
    {
        public static byte[] ReadToEnd(IStream stream)
        {
            var buffer = new byte[81920];
            IntPtr count = Marshal.AllocHGlobal(sizeof(int));
            try
            {
                using (var result = new MemoryStream())
                {
                    int read;
                    do
                    {
                        stream.Read(buffer, buffer.Length, count);
                        read = Marshal.ReadInt32(count);
                        result.Write(buffer, 0, read);
                    }
                    while (read > 0);
                    return result.ToArray();
                }
            }
            finally
            {
                Marshal.FreeHGlobal(count);
            }
        }
    }
}
