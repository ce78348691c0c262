// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoder: one transcoding job: its item tree, options, progress, source and target, and its run control.
namespace NMTTranscoderLib
{
    public interface INMTranscoder
    {
        INMTranscoderItemConfigurator GetRootItemConfigurator();
        INMTranscoderOptions GetTranscoderOptions();
        INMTranscoderProgress GetTranscoderProgress();
        INMTranscoderSource GetTranscoderSource();
        INMTranscoderTarget GetTranscoderTarget();
        void StartTranscoder();
        void CancelTranscoder();
        void PauseTranscoder();
        void ResumeTranscoder();
        bool CanPauseTranscoder();
    }
}
