// Stand-in for the native MITETORMetaData component's COM interop: INOSMDMultipleMatchController,
// the native controller of the multiple-match dialog.
namespace MITETORMetaDataLib
{
    public interface INOSMDMultipleMatchController
    {
        void AcceptButtonPressed(INOSMDMultipleMatchView view);
        void CancelButtonPressed(INOSMDMultipleMatchView view);
        void SubmitButtonPressed(INOSMDMultipleMatchView view);
    }
}
