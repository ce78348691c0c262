// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTVideoStreamInfo: coding, resolution and frame rates of a video stream.
namespace NMPlaybackComponentLib
{
    public interface INMPCRTVideoStreamInfo
    {
        NMPC_VIDEOSTREAMINFO_STREAMTYPE GetStreamType();
        tagSIZE GetNativeResolution();
        double GetStreamFrameRate();
        double GetPlaybackFrameRate();
    }
}
