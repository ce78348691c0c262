// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCSASmartSharpen: settings: the smart sharpen plug-in.
namespace NMPlaybackComponentLib
{
    public interface INMPCSASmartSharpen
    {
        bool EnableSmartSharpenPlugin { get; set; }
        double SmartSharpenStrength { get; set; }
        double SmartSharpenStrength_Min { get; }
        double SmartSharpenStrength_Max { get; }
    }
}
