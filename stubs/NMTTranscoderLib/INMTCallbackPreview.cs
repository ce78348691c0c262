// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTCallbackPreview: callback the application implements: a preview frame of the running job.
namespace NMTTranscoderLib
{
    public interface INMTCallbackPreview
    {
        void OnPreview(int lWidth, int lHeight, byte[] pImageData);
    }
}
