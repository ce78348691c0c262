// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderOptionVideoAnalysisResult: option: what the video analysis found (interlacing, telecine, black borders).
namespace NMTTranscoderLib
{
    public interface INMTranscoderOptionVideoAnalysisResult
    {
        bool IsInterlaced { get; }
        bool IsTelecined { get; }
        bool IsTopFieldFirst { get; }
        int CropLeft { get; }
        int CropTop { get; }
        int CropRight { get; }
        int CropBottom { get; }
    }
}
