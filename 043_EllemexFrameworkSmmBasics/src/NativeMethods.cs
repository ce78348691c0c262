/*
 * P/Invoke declarations for the kernel32 global atom table: adding a string yields a 16-bit atom,
 * reading an atom fills a buffer, deleting releases it.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmBasics
{
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern UInt32 GlobalGetAtomName(UInt16 nAtom, StringBuilder lpBuffer, Int32 nSize);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern UInt16 GlobalAddAtom(String lpString);

        [DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern UInt16 GlobalDeleteAtom(UInt16 nAtom);
    }
}
