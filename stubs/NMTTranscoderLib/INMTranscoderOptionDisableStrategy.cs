// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderOptionDisableStrategy: option: what replaces a DVD item that is left out.
namespace NMTTranscoderLib
{
    public interface INMTranscoderOptionDisableStrategy
    {
        NMT_DisableStrategy CurrentDisableStrategy { get; }
        void RemoveDisableStrategy();
        void ApplyDelete();
        void ApplyPicture(int width, int height, int stride, byte[] data);
    }
}
