// Stand-in for the native MITETORMetaData component's COM interop: NOSMDRolelistType, the kind of a
// role list (credit), named in the two styles its callers use.
namespace MITETORMetaDataLib
{
    public enum NOSMDRolelistType
    {
        NOSMD_ROLELIST_TYPE_NONE,
        NOSMDRolelistType_Undefined,
        NOSMDRolelistType_Composer,
        NOSMDRolelistType_Conductor,
        NOSMDRolelistType_Ensemble,
        NOSMDRolelistType_Performer,
        NOSMD_ROLELIST_TYPE_USER_INDIVIDUAL_OR_ENSEMBLE_TYPE
    }
}
