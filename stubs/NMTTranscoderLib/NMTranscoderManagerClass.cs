// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMTranscoderManagerClass: the coclass that creates transcoders. The engine stood in for here is plain: it
// decodes nothing; each transcoder it creates lists its source's items and writes their bytes (see Transcoder).
namespace NMTTranscoderLib
{
    public class NMTranscoderManagerClass : NMTranscoderManager
    {
        public INMTranscoder CreateTranscoder(string transcoderId)
        {
            return new Transcoder(transcoderId);
        }
    }
}
