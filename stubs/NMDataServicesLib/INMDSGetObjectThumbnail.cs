// Stand-in for the native NMDataServices component's COM interop: INMDSGetObjectThumbnail, an accessor interface
// that SmmBasics names only as a key of its accessor map.
namespace NMDataServicesLib
{
    public interface INMDSGetObjectThumbnail
    {
    }
}
