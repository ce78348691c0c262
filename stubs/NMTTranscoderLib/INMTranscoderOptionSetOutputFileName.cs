// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderOptionSetOutputFileName: option: the output file name.
namespace NMTTranscoderLib
{
    public interface INMTranscoderOptionSetOutputFileName
    {
        void SetFileName(string fileName, bool autoExtend);
    }
}
