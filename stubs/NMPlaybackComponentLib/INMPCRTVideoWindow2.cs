// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTVideoWindow2: runtime control: the video resolution.
namespace NMPlaybackComponentLib
{
    public interface INMPCRTVideoWindow2
    {
        void GetVideoResolution(out int width, out int height);
    }
}
