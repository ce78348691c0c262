// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTAudioCodecAvailabilityInfo: runtime control: whether the last checked audio stream type can be decoded.
namespace NMPlaybackComponentLib
{
    public interface INMPCRTAudioCodecAvailabilityInfo
    {
        void GetLastCheckedAudioStreamType(out NMPC_AUDIOSTREAMINFO_STREAMTYPE streamType, out bool isAvailable);
    }
}
