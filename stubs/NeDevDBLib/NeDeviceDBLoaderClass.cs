// Stand-in for the native device database component's COM interop (NeDevDBLib), which the first commit lacks.
// NeDeviceDBLoaderClass: the loader coclass. Creating it fails like an unregistered class (see NeDevDBNotAvailable).
namespace NeDevDBLib
{
    public class NeDeviceDBLoaderClass : NeDeviceDBLoader
    {
        public NeDeviceDBLoaderClass()
        {
            throw NeDevDBNotAvailable.Create();
        }

        public INeDeviceDB LoadDB(string path)
        {
            throw NeDevDBNotAvailable.Create();
        }

        public void UnLoadDB()
        {
            throw NeDevDBNotAvailable.Create();
        }
    }
}
