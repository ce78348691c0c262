// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMT_PROGRESS_JOBSTATE: the state of a transcoder job; the callers name it in two spellings.
namespace NMTTranscoderLib
{
    public enum NMT_PROGRESS_JOBSTATE
    {
        NMPS_JOBSTATE_Running = 0,
        NMPS_JOBSTATE_Paused = 1,
        NMPS_JOBSTATE_Finished = 2,
        NMPS_JOBSTATE_Error = 3,
        NMPS_JOBSTATE_Blocked = 4,
        NMPS_JOBSTATE_Aborted = 5,
        NMT_PROGRESS_ACTIVE = NMPS_JOBSTATE_Running,
        NMT_PROGRESS_SUCCESS = NMPS_JOBSTATE_Finished,
        NMT_PROGRESS_FAILURE = NMPS_JOBSTATE_Error,
        NMT_PROGRESS_ABORTED = NMPS_JOBSTATE_Aborted,
    }
}
