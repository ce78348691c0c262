// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// NMPC_DISC_TYPE: the kinds of disc a generic disc source opens.
namespace NMPlaybackComponentLib
{
    public enum NMPC_DISC_TYPE
    {
        NMPC_DISC_TYPE_DVD_VIDEO,
        NMPC_DISC_TYPE_DVD_AUDIO,
        NMPC_DISC_TYPE_VCD,
        NMPC_DISC_TYPE_SVCD,
        NMPC_DISC_TYPE_BDAV,
        NMPC_DISC_TYPE_BDAV_AVCREC
    }
}
