// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderOptionCrop: option: the crop rectangle of a video item.
namespace NMTTranscoderLib
{
    public interface INMTranscoderOptionCrop
    {
        void GetCropRect(out int top, out int left, out int bottom, out int right);
        void SetCropRect(int top, int left, int bottom, int right);
    }
}
