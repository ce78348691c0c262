// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCSADefaultDVDLanguages: settings: default audio, subtitle and menu languages.
namespace NMPlaybackComponentLib
{
    public interface INMPCSADefaultDVDLanguages
    {
        int DefaultAudioLanguage { get; set; }
        int DefaultSubtitleLanguage { get; set; }
        int DefaultMenuLanguage { get; set; }
    }
}
