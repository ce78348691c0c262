// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderOptionEstimatedOutputSize: option: the estimated size of the output.
namespace NMTTranscoderLib
{
    public interface INMTranscoderOptionEstimatedOutputSize
    {
        long GetEstimatedOutputSize();
    }
}
