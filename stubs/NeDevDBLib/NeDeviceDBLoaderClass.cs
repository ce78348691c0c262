// Stand-in for the native device database component's COM interop (NeDevDBLib), which the first commit lacks.
// NeDeviceDBLoaderClass: the loader coclass. It is created like any class; opening a database file fails like the
// unregistered native component (see NeDevDBNotAvailable), and unloading, with nothing loaded, does nothing.
namespace NeDevDBLib
{
    public class NeDeviceDBLoaderClass : NeDeviceDBLoader
    {
        public INeDeviceDB LoadDB(string path)
        {
            throw NeDevDBNotAvailable.Create();
        }

        public void UnLoadDB()
        {
        }
    }
}
