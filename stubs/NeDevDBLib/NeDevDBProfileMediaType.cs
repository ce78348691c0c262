// Stand-in for the native device database component's COM interop (NeDevDBLib), which the first commit lacks.
// NeDevDBProfileMediaType: the media a profile is for.
namespace NeDevDBLib
{
    public enum NeDevDBProfileMediaType
    {
        DEVDB_PROFILE_VIDEO,
        DEVDB_PROFILE_AUDIO,
        DEVDB_PROFILE_IMAGE
    }
}
