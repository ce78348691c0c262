// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCMediaSource: the media source (a disc or a file) a content handler plays.
namespace NMPlaybackComponentLib
{
    public interface INMPCMediaSource
    {
    }
}
