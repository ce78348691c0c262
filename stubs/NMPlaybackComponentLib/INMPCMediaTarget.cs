// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCMediaTarget: the media target (the video window) a content handler renders to.
namespace NMPlaybackComponentLib
{
    public interface INMPCMediaTarget
    {
    }
}
