// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCSAForcedFramerate: settings: frame rate conversion.
namespace NMPlaybackComponentLib
{
    public interface INMPCSAForcedFramerate
    {
        string FramerateConversionMethod { get; set; }
        bool MatchFramerateToRefreshrate { get; set; }
    }
}
