// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderProfileExtensionVideo: the video extension of a profile (aspect ratio).
namespace NMTTranscoderLib
{
    public interface INMTranscoderProfileExtensionVideo
    {
        void SetAspectRatioFlag(string flag);
        void SetAspectRatioX(int x);
        void SetAspectRatioY(int y);
    }
}
