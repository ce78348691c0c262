// Stand-in for the native device database component's COM interop (NeDevDBLib), which the first commit lacks.
// NeDeviceDBLoader: the coclass interface of the loader that opens a device database file.
using System.Runtime.InteropServices;
namespace NeDevDBLib
{
    [ComImport, Guid("5A0C2E47-1D3B-4F7A-9C61-2B8E4D0F6A11"), CoClass(typeof(NeDeviceDBLoaderClass))]
    public interface NeDeviceDBLoader
    {
        INeDeviceDB LoadDB(string path);
        void UnLoadDB();
    }
}
