// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// NMPC_NAVIGATION_DIRECTION: directions of relative menu button selection.
namespace NMPlaybackComponentLib
{
    public enum NMPC_NAVIGATION_DIRECTION
    {
        NMPC_NAVIGATION_DIRECTION_UP,
        NMPC_NAVIGATION_DIRECTION_DOWN,
        NMPC_NAVIGATION_DIRECTION_LEFT,
        NMPC_NAVIGATION_DIRECTION_RIGHT
    }
}
