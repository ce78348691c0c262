// Stand-in for the native NMDataServices component's COM interop: INMDSUriAccessFactory, which opens a URI
// as the named accessor interface (directory, metadata, thumbnail, ...).
namespace NMDataServicesLib
{
    public interface INMDSUriAccessFactory
    {
        object OpenUriAs(string uri, string accessorName);
    }
}
