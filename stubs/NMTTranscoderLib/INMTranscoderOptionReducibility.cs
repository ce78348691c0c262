// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderOptionReducibility: option: how far an item can be compressed.
namespace NMTTranscoderLib
{
    public interface INMTranscoderOptionReducibility
    {
        void GetReducibilityRange(out double minQuality, out double maxQuality, out double currentQuality);
        long OriginalSize { get; }
        long CompressedSize { get; }
        double Reducibility { get; set; }
    }
}
