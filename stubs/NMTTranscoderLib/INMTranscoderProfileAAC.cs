// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderProfileAAC: the settings of an AAC audio profile.
namespace NMTTranscoderLib
{
    public interface INMTranscoderProfileAAC
    {
        void SetBitrate(int bitrate);
        void SetEncodingMode(string mode);
    }
}
