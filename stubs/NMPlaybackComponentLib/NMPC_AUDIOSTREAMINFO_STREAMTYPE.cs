// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// NMPC_AUDIOSTREAMINFO_STREAMTYPE: audio stream codings; the first commit names none of them.
namespace NMPlaybackComponentLib
{
    public enum NMPC_AUDIOSTREAMINFO_STREAMTYPE
    {
    }
}
