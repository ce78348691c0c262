// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderOptionRange: option: the time range of an item that is transcoded.
namespace NMTTranscoderLib
{
    public interface INMTranscoderOptionRange
    {
        void GetRange(out long start, out long end);
        void SetRange(long start, long end);
    }
}
