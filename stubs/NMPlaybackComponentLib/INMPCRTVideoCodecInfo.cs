// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTVideoCodecInfo: runtime control: the video stream being decoded.
namespace NMPlaybackComponentLib
{
    public interface INMPCRTVideoCodecInfo
    {
        INMPCRTVideoStreamInfo GetVideoStreamInfo();
    }
}
