// Stand-in for the native NMDataServices component's COM interop: the failure every native NMDataServices
// service reports here: the component is not installed, so the class is not registered
// (REGDB_E_CLASSNOTREG), which the callers already treat as a COM failure.
using System.Runtime.InteropServices;

namespace NMDataServicesLib
{
    internal static class NMDataServicesNotAvailable
    {
        internal static COMException Create()
        {
            return new COMException("The native NMDataServices component is not available.", unchecked((int)0x80040154));
        }
    }
}
