// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderProfileExtensionAudio: the audio extension of a profile (channels, sample rate).
namespace NMTTranscoderLib
{
    public interface INMTranscoderProfileExtensionAudio
    {
        void SetChannels(int channels);
        void SetSampleRate(int sampleRate);
    }
}
