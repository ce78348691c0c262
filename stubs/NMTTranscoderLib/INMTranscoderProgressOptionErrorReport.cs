// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderProgressOptionErrorReport: progress option: the error a failed job reports.
namespace NMTTranscoderLib
{
    public interface INMTranscoderProgressOptionErrorReport
    {
        NMT_ErrorCode GetErrorCode();
    }
}
