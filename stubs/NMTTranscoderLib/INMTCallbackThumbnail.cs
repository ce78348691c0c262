// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTCallbackThumbnail: callback the application implements: a thumbnail of the source.
namespace NMTTranscoderLib
{
    public interface INMTCallbackThumbnail
    {
        void OnThumbnail(int lWidth, int lHeight, byte[] pImageData);
    }
}
