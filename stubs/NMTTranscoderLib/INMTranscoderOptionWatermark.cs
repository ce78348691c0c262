// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderOptionWatermark: option: a watermark bitmap drawn over the video.
using System.Runtime.InteropServices.ComTypes;
namespace NMTTranscoderLib
{
    public interface INMTranscoderOptionWatermark
    {
        bool Enabled { get; set; }
        IStream Bitmap { get; set; }
        void put_Position(int x, int y, int width, int height);
    }
}
