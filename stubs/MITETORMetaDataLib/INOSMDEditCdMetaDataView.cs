// Stand-in for the native MITETORMetaData component's COM interop: INOSMDEditCdMetaDataView, the
// dialog in which the user edits the metadata of a CD.
using NMCoFoundationLib;

namespace MITETORMetaDataLib
{
    public interface INOSMDEditCdMetaDataView
    {
        void Init(INOSMDDiscInfo pCurrent, INOSMDEditCdMetaDataController pController, INMCFStringStringDictionaryEnumerator pGenres, bool advancedButtonEnabled);
        INOSMDDiscInfo GetDiscInfo();
        void SetAlbumFocus(string key);
        void SetTrackFocus(string key, uint index);
    }
}
