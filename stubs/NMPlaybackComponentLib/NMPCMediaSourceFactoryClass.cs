// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// NMPCMediaSourceFactoryClass: the coclass that creates media sources. Creating it fails like an unregistered class.
namespace NMPlaybackComponentLib
{
    public class NMPCMediaSourceFactoryClass : NMPCMediaSourceFactory
    {
        public NMPCMediaSourceFactoryClass()
        {
            throw PlaybackComponentNotAvailable.Create();
        }

        public INMPCMediaSource CreateGenericMediaSource()
        {
            throw PlaybackComponentNotAvailable.Create();
        }
    }
}
