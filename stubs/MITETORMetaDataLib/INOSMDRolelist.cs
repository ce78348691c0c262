// Stand-in for the native MITETORMetaData component's COM interop: INOSMDRolelist, a named role
// category and the roles (credits) in it.
namespace MITETORMetaDataLib
{
    public interface INOSMDRolelist
    {
        string Name { get; }
        NOSMDRolelistType Category { get; }
        int ElementCount { get; }
        Role get_ElementAt(int index);
        void set_ElementAt(int index, Role role);
    }
}
