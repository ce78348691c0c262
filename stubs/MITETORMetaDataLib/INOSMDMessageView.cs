// Stand-in for the native MITETORMetaData component's COM interop: INOSMDMessageView, the message and
// yes/no box the native side shows through the managed dialogs.
namespace MITETORMetaDataLib
{
    public interface INOSMDMessageView
    {
        void DisplayMessage(NOSMDMessageType severity, string message, string title);
        void HideProgessbar();
        bool QueryUserYesNo(NOSMDMessageType severity, string message, string title);
        void ShowProgressbar();
    }
}
