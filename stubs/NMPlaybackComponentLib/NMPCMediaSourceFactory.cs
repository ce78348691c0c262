// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// NMPCMediaSourceFactory: the coclass interface of the media source factory.
namespace NMPlaybackComponentLib
{
    public interface NMPCMediaSourceFactory : INMPCMediaSourceFactory
    {
    }
}
