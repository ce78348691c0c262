// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCMediaSourceFactory: creates the media sources (a disc or a file) that the engine plays.
namespace NMPlaybackComponentLib
{
    public interface INMPCMediaSourceFactory
    {
        INMPCMediaSource CreateGenericMediaSource();
    }
}
