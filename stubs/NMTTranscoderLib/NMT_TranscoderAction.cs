// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMT_TranscoderAction: what the transcoder does after a target file error.
namespace NMTTranscoderLib
{
    public enum NMT_TranscoderAction
    {
        NMT_ACTION_CANCEL = 0,
        NMT_ACTION_RESTART = 1,
    }
}
