// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// NMImageData: the pixels of a rendered image in memory, in the pixel format asked for.
using System.Drawing;
using System.Drawing.Imaging;

namespace ImageProcessLib
{
    public class NMImageData : INMImageData
    {
        internal NMImageData(Bitmap image, ImageProcess_PixelFormat pixelFormat)
        {
            var format = pixelFormat == ImageProcess_PixelFormat.ipfBGRX ? PixelFormat.Format32bppRgb : PixelFormat.Format32bppArgb;
            Pixels = image.Clone(new Rectangle(0, 0, image.Width, image.Height), format);
        }

        internal Bitmap Pixels { get; private set; }
    }
}
