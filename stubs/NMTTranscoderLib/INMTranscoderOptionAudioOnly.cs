// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderOptionAudioOnly: option: transcode the audio only.
namespace NMTTranscoderLib
{
    public interface INMTranscoderOptionAudioOnly
    {
        void SetAudioOnly(bool audioOnly);
    }
}
