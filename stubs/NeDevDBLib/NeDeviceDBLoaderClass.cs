// Stand-in for the native device database component's COM interop (NeDevDBLib), which the first commit lacks.
// NeDeviceDBLoaderClass: the loader coclass. It is created like any class; opening a database file fails: the
// component is not installed, so its class is not registered (REGDB_E_CLASSNOTREG). The callers treat it as any COM
// failure; with no database file they never ask and report no device database (no profiles, no device types).
// Unloading, with nothing loaded, does nothing.
using System.Runtime.InteropServices;
namespace NeDevDBLib
{
    public class NeDeviceDBLoaderClass : NeDeviceDBLoader
    {
        public INeDeviceDB LoadDB(string path)
        {
            throw new COMException("The native device database component is not available.", unchecked((int)0x80040154));
        }

        public void UnLoadDB()
        {
        }
    }
}
