// Stand-in for the native MITETORMetaData component's COM interop: INOSMDRolelistFactory, which reads
// and writes the credits (role lists) of a disc and lists the role categories.
namespace MITETORMetaDataLib
{
    public interface INOSMDRolelistFactory
    {
        INOSMDRolelist CreateRolelist(INOSMDDiscInfo disc, NOSMDRolelistType type);
        void GetRolelistCategories(out INOSMDRolelistArray categories, bool flag);
        void GetRolelistSubCategories(NOSMDRolelistType type, out INOSMDRolelistArray subCategories);
        void UpdateRolelist(INOSMDDiscInfo disc, INOSMDRolelist rolelist, bool flag);
    }
}
