// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCSASmartColor: settings: the smart colour plug-in.
namespace NMPlaybackComponentLib
{
    public interface INMPCSASmartColor
    {
        bool EnableSmartColorPlugin { get; set; }
        bool UseAutoEnhancement { get; set; }
    }
}
