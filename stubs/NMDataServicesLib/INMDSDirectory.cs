// Stand-in for the native NMDataServices component's COM interop: INMDSDirectory, a directory opened
// through NMDataServices that opens its entries as accessors and lists the ids of its children
// and gives their display names.
namespace NMDataServicesLib
{
    public interface INMDSDirectory
    {
        object GetAccessorForId(string entryId, string accessorName);
        NMCoFoundationLib.INMCFStringEnumerator EnumChildrenIds(int flags);
        string GetDisplayNameForId(string entryId, int flags);
    }
}
