// Stand-in for the native MITETORMetaData component's COM interop: INOSMDNoCdMatchController, the
// native controller of the no-match dialog.
namespace MITETORMetaDataLib
{
    public interface INOSMDNoCdMatchController
    {
        void SubmitButtonPressed(INOSMDNoCdMatchView view);
        void CancelButtonPressed(INOSMDNoCdMatchView view);
    }
}
