// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderProfileEllemexDigital: the settings of a generic (MPEG-4 ASP/AVC, H.263, MJPEG) video profile.
namespace NMTTranscoderLib
{
    public interface INMTranscoderProfileEllemexDigital
    {
        void SetBaseProfileClassId(System.Guid classId);
        void SetVideoEncoderType(string type);
        void SetVideoWidth(int width);
        void SetVideoHeight(int height);
        void SetVideoAspectRatioWidth(int width);
        void SetVideoAspectRatioHeight(int height);
        void SetVideoBitrate(int bitrate);
        void SetVideoFrameRate(double frameRate);
        double GetVideoFrameRate();
        void SetRateControlType(string type);
        void SetAudioEncoderType(string type);
        void SetAudioEncoderMode(string mode);
        void SetAudioBitrate(int bitrate);
        void SetAudioChannels(int channels);
        void SetAudioSamplingRate(int sampleRate);
    }
}
