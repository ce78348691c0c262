// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// tagSIZE: a width and height in pixels.
namespace NMPlaybackComponentLib
{
    public struct tagSIZE
    {
        public int cx;
        public int cy;
    }
}
