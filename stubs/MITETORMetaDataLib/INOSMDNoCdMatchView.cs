// Stand-in for the native MITETORMetaData component's COM interop: INOSMDNoCdMatchView, the dialog
// shown when no disc matches a CD.
namespace MITETORMetaDataLib
{
    public interface INOSMDNoCdMatchView
    {
        void Init(INOSMDNoCdMatchController pController);
    }
}
