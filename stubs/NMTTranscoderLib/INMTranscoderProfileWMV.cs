// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderProfileWMV: the settings of a Windows Media video profile.
namespace NMTTranscoderLib
{
    public interface INMTranscoderProfileWMV
    {
        void SetVideoBitrate(int bitrate);
        void SetVideoBitrateMode(string mode);
        void SetResolutionX(int width);
        void SetResolutionY(int height);
        void SetFrameRate(double frameRate);
        void SetQuality(double quality);
        void SetNumberOfEncodingPasses(int passes);
        void SetUseAdvancedCodec(bool useAdvancedCodec);
        void SetAudioBitrate(int bitrate);
        void SetAudioBitrateMode(string mode);
        void SetChannels(int channels);
        void SetSampleRate(int sampleRate);
    }
}
