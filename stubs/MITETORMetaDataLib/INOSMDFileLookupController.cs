// Stand-in for the native MITETORMetaData component's COM interop: INOSMDFileLookupController, the
// native controller of the file lookup dialog (only cast to its second version here).
namespace MITETORMetaDataLib
{
    public interface INOSMDFileLookupController
    {
    }
}
