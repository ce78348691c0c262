// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTCallbackTargetFileError: callback the application implements: a target file could not be written.
namespace NMTTranscoderLib
{
    public interface INMTCallbackTargetFileError
    {
        void OnTargetFileError(NMT_ErrorCode eErrorCode, string bstrSourceFile, string bstrCurrTargetFile,
                               out NMT_TranscoderAction peAction, out string pbstrNewTargetFile);
    }
}
