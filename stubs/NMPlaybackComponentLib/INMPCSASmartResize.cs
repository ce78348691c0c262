// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCSASmartResize: settings: the smart resize plug-in.
namespace NMPlaybackComponentLib
{
    public interface INMPCSASmartResize
    {
        bool EnableSmartResizePlugin { get; set; }
        bool UseNonLinearStretching { get; set; }
        bool SmartResizeSplitScreen { get; set; }
        double EnhancedResizeSharpness { get; set; }
    }
}
