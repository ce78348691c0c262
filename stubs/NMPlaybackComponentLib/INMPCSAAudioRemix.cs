// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCSAAudioRemix: settings: output hardware, downmix and upmix.
namespace NMPlaybackComponentLib
{
    public interface INMPCSAAudioRemix
    {
        string PreferredOutputHardware { get; set; }
        string DownmixMode { get; set; }
        string UpmixMode { get; set; }
    }
}
