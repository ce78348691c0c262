// Stand-in for the native MITETORMetaData component's COM interop: INOSMDFileLookupViewFactory, the
// factory the native tagger asks for its file lookup dialog.
namespace MITETORMetaDataLib
{
    public interface INOSMDFileLookupViewFactory
    {
        INOSMDFileLookupView2 CreateFileLookupView();
    }
}
