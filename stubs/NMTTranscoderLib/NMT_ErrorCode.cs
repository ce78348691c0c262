// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMT_ErrorCode: the error a transcoder job reports.
namespace NMTTranscoderLib
{
    public enum NMT_ErrorCode
    {
        NMT_ERR_NONE = 0,
        NMT_ERR_GENERAL,
        NMT_ERR_UNEXPECTED,
        NMT_ERR_OUTOFMEMORY,
        NMT_ERR_USABORT,
        NMT_ERR_FILEEXISTS,
        NMT_ERR_BUILDSOURCEGRAPH,
        NMT_ERR_BUILDDECODERGRAPH,
        NMT_ERR_BUILDENCODERGRAPH,
        NMT_ERR_LICENSELIMITATION,
        NMT_ERR_MP3HDFORMATLIMIT,
        NMT_ERR_NOTENOUGHSPACE,
        NMT_ERR_NOTVALIDDRIVER,
        NMT_ERR_NOTVALIDCD,
        NMT_ERR_NOTVALIDSOURCE,
        NMT_ERR_NOTVALIDSOURCEFORMAT,
        NMT_ERR_NOTVALIDTARGET,
        NMT_ERR_NOTVALIDPROFILE,
    }
}
