// Stand-in for the native MITETORMetaData component's COM interop: INOSMDMultipleMatchView, the
// dialog in which the user picks one of several discs that match a CD.
using NMCoFoundationLib;

namespace MITETORMetaDataLib
{
    public interface INOSMDMultipleMatchView
    {
        void Init(INOSMDDiscList pMatches, INOSMDMultipleMatchController pController);
        void Init(INOSMDDiscList pMatches, INOSMDMultipleMatchController pController, INMCFConstStringStringDictionary pAvailableGenres);
        uint SelectedIndex { get; }
    }
}
