// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// NMImageOperationOrientation: the orientation operation; with AutoOrientation it turns and flips
// the image upright as the source's EXIF orientation (1 to 8) tells.
using System.Drawing;

namespace ImageProcessLib
{
    public class NMImageOperationOrientation : NMImageOperation, INMImageOperationOrientation
    {
        private static readonly RotateFlipType[] upright =
        {
            RotateFlipType.RotateNoneFlipNone, RotateFlipType.RotateNoneFlipNone, RotateFlipType.RotateNoneFlipX,
            RotateFlipType.Rotate180FlipNone, RotateFlipType.RotateNoneFlipY, RotateFlipType.Rotate90FlipX,
            RotateFlipType.Rotate90FlipNone, RotateFlipType.Rotate270FlipX, RotateFlipType.Rotate270FlipNone
        };

        public bool AutoOrientation { get; set; }

        public bool Lossless { get; set; }

        internal override Bitmap Apply(Bitmap image, int exifOrientation)
        {
            if (!AutoOrientation || exifOrientation < 2 || exifOrientation >= upright.Length)
                return image;
            var result = new Bitmap(image);
            result.RotateFlip(upright[exifOrientation]);
            return result;
        }
    }
}
