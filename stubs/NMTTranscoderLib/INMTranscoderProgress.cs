// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderProgress: the progress of a running transcoder and of its sub-jobs.
namespace NMTTranscoderLib
{
    public interface INMTranscoderProgress
    {
        double GetProgress();
        NMT_PROGRESS_JOBSTATE GetJobState();
        int GetChildProgressCount();
        INMTranscoderProgress GetChildProgress(int index);
        INMTranscoderOptions GetProgressOptions();
    }
}
