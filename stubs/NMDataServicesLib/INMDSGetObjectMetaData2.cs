// Stand-in for the native NMDataServices component's COM interop: INMDSGetObjectMetaData2, an accessor interface
// that SmmBasics names only as a key of its accessor map; other helpers will add to these stand-ins later.
namespace NMDataServicesLib
{
    public interface INMDSGetObjectMetaData2
    {
    }
}
