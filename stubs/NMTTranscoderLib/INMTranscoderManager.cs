// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderManager: creates a transcoder by its id.
namespace NMTTranscoderLib
{
    public interface INMTranscoderManager
    {
        INMTranscoder CreateTranscoder(string transcoderId);
    }
}
