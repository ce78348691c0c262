// Stand-in for the native NMDataServices component's COM interop: NMDataServicesEntryAttributes, the
// attribute flags of a directory entry (the values of the Windows file attributes).
using System;

namespace NMDataServicesLib
{
    [Flags]
    public enum NMDataServicesEntryAttributes
    {
        EntryHidden = 0x2,
        EntrySystem = 0x4,
        EntryDirectory = 0x10
    }
}
