// Stand-in for the native MITETORMetaData component's COM interop: INOSMDEditCdMetaDataController,
// the native controller of the CD edit dialog and source of its role list factory.
namespace MITETORMetaDataLib
{
    public interface INOSMDEditCdMetaDataController
    {
        void SubmitButtonPressed(INOSMDEditCdMetaDataView view);
        void CancelButtonPressed(INOSMDEditCdMetaDataView view);
        INOSMDRolelistFactory GetRolelistFactory();
    }
}
