// Stand-in for the native MITETORMetaData component's COM interop: INOSMDFileLookupView2, the second
// version of the file lookup dialog (custom properties per file, new-properties notice).
using NMCoFoundationLib;

namespace MITETORMetaDataLib
{
    public interface INOSMDFileLookupView2 : INOSMDFileLookupView
    {
        INMCFConstStringVariantDictionary GetCustomProperties(string filename);
        void Init(INOSMDFileLookupController2 pController, bool renameFilesDefault, INMCFConstStringStringDictionary ppAvailableGenres);
        void NewPropertiesAreAvailableForFile(string filename);
    }
}
