// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCSADeinterlacing: settings: deinterlacing mode.
namespace NMPlaybackComponentLib
{
    public interface INMPCSADeinterlacing
    {
        string DeinterlacingMode { get; set; }
    }
}
