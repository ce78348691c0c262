// Stand-in for the native MITETORMetaData component's COM interop: INOSMDRolelistArray, a list of
// role categories.
namespace MITETORMetaDataLib
{
    public interface INOSMDRolelistArray
    {
        int ElementCount { get; }
        INOSMDRolelist get_ElementAt(int index);
    }
}
