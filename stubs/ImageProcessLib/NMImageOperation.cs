// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// NMImageOperation: an image operation as the factory makes it: Apply gives the image the operation
// makes of its input (given the source's EXIF orientation); Scale draws a part of an image at a
// new size.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ImageProcessLib
{
    public abstract class NMImageOperation : INMImageOperation
    {
        internal abstract Bitmap Apply(Bitmap image, int exifOrientation);

        internal static Bitmap Scale(Bitmap image, Rectangle part, int width, int height)
        {
            var result = new Bitmap(width < 1 ? 1 : width, height < 1 ? 1 : height);
            using (var graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.DrawImage(image, new Rectangle(0, 0, result.Width, result.Height), part, GraphicsUnit.Pixel);
            }
            return result;
        }
    }
}
