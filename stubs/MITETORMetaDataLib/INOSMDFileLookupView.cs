// Stand-in for the native MITETORMetaData component's COM interop: INOSMDFileLookupView, the file
// lookup dialog that the native tagger drives (implemented by MITETOR.MetaDataWPF's FileLookupView).
using NMCoFoundationLib;

namespace MITETORMetaDataLib
{
    public interface INOSMDFileLookupView
    {
        void Init(INOSMDFileLookupController pController, bool renameFilesDefault, INMCFConstStringStringDictionary ppAvailableGenres);
        void AddFileToList(bool doAdjust, string absPath, string stateString);
        bool ApplyButtonEnabled { set; }
        void Disable();
        bool DoRename { get; }
        void Enable();
        bool GetDoAdjustFlag(uint index);
        object GetEditedProperty(string key, string filename);
        bool PropertyEditingEnabled { set; }
        void SetCurrentProperty(string key, object value, string filename);
        void SetNewProperty(string key, object value, string filename);
        void UpdateFileStatus(uint index, string displayString);
        void UpdateStatusLine(string displayString);
    }
}
