// Stand-in for the native MITETORMetaData component's COM interop: INOSMDCdLookupViewFactory, the
// factory the native CD lookup asks for its edit, multiple-match and no-match dialogs.
namespace MITETORMetaDataLib
{
    public interface INOSMDCdLookupViewFactory
    {
        INOSMDEditCdMetaDataView CreateEditCdMetaDataView();
        INOSMDMultipleMatchView CreateMultipleMatchView();
        INOSMDNoCdMatchView CreateNoCdMatchesView();
    }
}
