// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCSAVideoRendererSelection: settings: windowless and overlay rendering.
namespace NMPlaybackComponentLib
{
    public interface INMPCSAVideoRendererSelection
    {
        bool UseWindowlessMode { get; set; }
        bool AllowOverlayRendering { get; set; }
    }
}
