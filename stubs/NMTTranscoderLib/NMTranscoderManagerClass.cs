// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMTranscoderManagerClass: the coclass that creates transcoders. Creating it fails like an unregistered class.
namespace NMTTranscoderLib
{
    public class NMTranscoderManagerClass : NMTranscoderManager
    {
        public NMTranscoderManagerClass()
        {
            throw TranscoderNotAvailable.Create();
        }

        public INMTranscoder CreateTranscoder(string transcoderId)
        {
            throw TranscoderNotAvailable.Create();
        }
    }
}
