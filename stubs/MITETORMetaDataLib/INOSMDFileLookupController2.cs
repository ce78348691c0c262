// Stand-in for the native MITETORMetaData component's COM interop: INOSMDFileLookupController2, the
// native controller that the file lookup dialog reports its buttons and track changes to and that
// supplies the original and new properties of a track.
using NMCoFoundationLib;

namespace MITETORMetaDataLib
{
    public interface INOSMDFileLookupController2 : INOSMDFileLookupController
    {
        void OkButtonPressed();
        void CancelButtonPressed();
        void DialogShown();
        INMCFConstStringVariantDictionary GetOriginalTrackProperties(string trackId);
        INMCFConstStringVariantDictionary GetNewTrackProperties(string trackId);
        void PropertiesForFileHaveChanged(string trackId, NOSMDTrackPropertiesChangeType changeType);
    }
}
