// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCSAAudioDrc: settings: dynamic range control.
namespace NMPlaybackComponentLib
{
    public interface INMPCSAAudioDrc
    {
        string Mode { get; set; }
        int ScaleLow { get; set; }
        int ScaleHigh { get; set; }
    }
}
