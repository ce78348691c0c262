// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCSABasicAudio: settings: mute and volume.
namespace NMPlaybackComponentLib
{
    public interface INMPCSABasicAudio
    {
        bool Mute { get; set; }
        double Volume { get; set; }
        double Volume_Min { get; }
        double Volume_Max { get; }
    }
}
