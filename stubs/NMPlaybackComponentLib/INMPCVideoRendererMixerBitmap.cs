// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCVideoRendererMixerBitmap: runtime control: the on-screen-display bitmap of the video mixer.
namespace NMPlaybackComponentLib
{
    public interface INMPCVideoRendererMixerBitmap
    {
        void ClearAlphaBitmap();
    }
}
