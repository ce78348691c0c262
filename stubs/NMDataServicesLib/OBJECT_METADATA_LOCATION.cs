// Stand-in for the native NMDataServices component's COM interop: OBJECT_METADATA_LOCATION, the flags
// that say which part of a media object's metadata is read or written.
namespace NMDataServicesLib
{
    public enum OBJECT_METADATA_LOCATION
    {
        OBJECT_METADATA_LOCATION_AUDIO = 1,
        OBJECT_METADATA_LOCATION_VIDEO = 2
    }
}
