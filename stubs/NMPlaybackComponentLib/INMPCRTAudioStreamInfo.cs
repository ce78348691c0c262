// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTAudioStreamInfo: coding, bit rate and speaker mask of an audio stream.
namespace NMPlaybackComponentLib
{
    public interface INMPCRTAudioStreamInfo
    {
        NMPC_AUDIOSTREAMINFO_STREAMTYPE GetStreamType();
        int GetBitRate();
        int GetChannelMask();
    }
}
