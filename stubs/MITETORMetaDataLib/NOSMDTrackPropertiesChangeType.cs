// Stand-in for the native MITETORMetaData component's COM interop: NOSMDTrackPropertiesChangeType, how
// the properties shown for a track differ from the ones it was given. The song editor names two of
// the values otherwise: Any for a track some of whose values the user changed, Unknown for none.
namespace MITETORMetaDataLib
{
    public enum NOSMDTrackPropertiesChangeType
    {
        kTPCT_None,
        kTPCT_SomePropertiesChanged,
        kTPCT_AllPropertiesChanged,
        Any = kTPCT_SomePropertiesChanged,
        Unknown = kTPCT_None
    }
}
