// Stand-in for the native NMDataServices component's COM interop: INMDSDeviceControl, the accessor that
// controls a device (ejects it); SmmBasics names it as a key of its accessor map.
namespace NMDataServicesLib
{
    public interface INMDSDeviceControl
    {
        void Eject();
    }
}
