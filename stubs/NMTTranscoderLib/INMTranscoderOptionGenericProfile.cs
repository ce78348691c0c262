// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderOptionGenericProfile: option: the encoding profile of a transcoder or item.
namespace NMTTranscoderLib
{
    public interface INMTranscoderOptionGenericProfile
    {
        INMTranscoderProfileGeneric Profile { get; set; }
    }
}
