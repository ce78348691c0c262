// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// NMPC_VIDEOSTREAMINFO_STREAMTYPE: video stream codings (0 is left for an unknown coding).
namespace NMPlaybackComponentLib
{
    public enum NMPC_VIDEOSTREAMINFO_STREAMTYPE
    {
        NMPC_VIDEOSTREAMINFO_STREAMTYPE_MPEG2 = 1,
        NMPC_VIDEOSTREAMINFO_STREAMTYPE_VC1 = 2
    }
}
