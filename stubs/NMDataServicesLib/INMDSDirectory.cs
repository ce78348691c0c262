// Stand-in for the native NMDataServices component's COM interop: INMDSDirectory, a directory opened
// through NMDataServices that opens its entries as accessors.
namespace NMDataServicesLib
{
    public interface INMDSDirectory
    {
        object GetAccessorForId(string entryId, string accessorName);
    }
}
