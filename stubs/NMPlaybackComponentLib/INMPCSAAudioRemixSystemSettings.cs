// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCSAAudioRemixSystemSettings: settings: the speaker configuration of the system.
namespace NMPlaybackComponentLib
{
    public interface INMPCSAAudioRemixSystemSettings
    {
        string SystemSpeakerConfig { get; }
    }
}
