// Stand-in for the native device database component's COM interop (NeDevDBLib), which the first commit lacks.
// NeDevDBNotAvailable: the failure the loader reports when asked to open a database file: the component is not
// installed, so its class is not registered (REGDB_E_CLASSNOTREG). The callers treat it as any COM failure; with no
// database file they never ask and report no device database (no profiles, no device types).
using System.Runtime.InteropServices;
namespace NeDevDBLib
{
    internal static class NeDevDBNotAvailable
    {
        internal static COMException Create()
        {
            return new COMException("The native device database component is not available.", unchecked((int)0x80040154));
        }
    }
}
