// Stand-in for the native disc format detector's COM interop (AppFormatCOM.Interop), which the first commit lacks.
// ProtectionTypes: the copy protections a disc can carry, one bit each.
using System;
namespace AppFormatCOM.Interop
{
    [Flags]
    public enum ProtectionTypes
    {
        ReCode_NoProtection = 0,
        ReCode_CSS = 1,
    }
}
