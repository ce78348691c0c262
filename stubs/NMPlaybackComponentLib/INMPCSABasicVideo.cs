// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCSABasicVideo: settings: hardware acceleration.
namespace NMPlaybackComponentLib
{
    public interface INMPCSABasicVideo
    {
        bool UseHardwareAcceleration { get; set; }
    }
}
