// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderProfileMP3: the settings of an MP3 audio profile.
namespace NMTTranscoderLib
{
    public interface INMTranscoderProfileMP3
    {
        void SetBitrate(int bitrate);
        void SetEncodingMode(string mode);
    }
}
