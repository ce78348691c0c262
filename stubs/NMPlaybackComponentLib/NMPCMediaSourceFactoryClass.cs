// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// NMPCMediaSourceFactoryClass: the coclass that creates media sources: generic sources that take a file or a disc.
namespace NMPlaybackComponentLib
{
    public class NMPCMediaSourceFactoryClass : NMPCMediaSourceFactory
    {
        public INMPCMediaSource CreateGenericMediaSource()
        {
            return new GenericMediaSource();
        }
    }
}
