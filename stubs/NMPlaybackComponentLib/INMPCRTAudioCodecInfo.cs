// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTAudioCodecInfo: runtime control: the source and output audio streams.
namespace NMPlaybackComponentLib
{
    public interface INMPCRTAudioCodecInfo
    {
        INMPCRTAudioStreamInfo GetSourceAudioStreamInfo();
        INMPCRTAudioStreamInfo GetOutputAudioStreamInfo();
    }
}
