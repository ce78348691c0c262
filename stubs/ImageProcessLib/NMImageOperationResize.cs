// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// NMImageOperationResize: the resize operation. It takes the source rectangle (the whole image when
// empty); without KeepAspectRatio it stretches it to Resolution; in Crop mode with
// CropToAspectRatio it cuts the middle of the aspect ratio of Resolution and fills Resolution;
// otherwise it fits it into Resolution, never enlarging it.
using System;
using System.Drawing;

namespace ImageProcessLib
{
    public class NMImageOperationResize : NMImageOperation, INMImageOperationResize
    {
        public bool KeepAspectRatio { get; set; }

        public bool CropToAspectRatio { get; set; }

        public ImageProcess_ResizeMode ResizeMode { get; set; }

        public tagSIZE Resolution { get; set; }

        public tagRECT SourceRect { get; set; }

        internal override Bitmap Apply(Bitmap image, int exifOrientation)
        {
            var part = SourceRect.right > SourceRect.left && SourceRect.bottom > SourceRect.top
                ? Rectangle.Intersect(Rectangle.FromLTRB(SourceRect.left, SourceRect.top, SourceRect.right, SourceRect.bottom), new Rectangle(0, 0, image.Width, image.Height))
                : new Rectangle(0, 0, image.Width, image.Height);
            int width = Resolution.cx, height = Resolution.cy;
            if (part.IsEmpty || width <= 0 || height <= 0)
                return image;
            if (!KeepAspectRatio)
                return Scale(image, part, width, height);
            if (ResizeMode == ImageProcess_ResizeMode.ImageProcess_ResizeMode_Crop && CropToAspectRatio)
            {
                double aspect = (double)width / height;
                var cut = (double)part.Width / part.Height > aspect
                    ? new Size((int)Math.Round(part.Height * aspect), part.Height)
                    : new Size(part.Width, (int)Math.Round(part.Width / aspect));
                return Scale(image, new Rectangle(part.X + (part.Width - cut.Width) / 2, part.Y + (part.Height - cut.Height) / 2, cut.Width, cut.Height), width, height);
            }
            double scale = Math.Min(1, Math.Min((double)width / part.Width, (double)height / part.Height));
            return Scale(image, part, (int)Math.Round(part.Width * scale), (int)Math.Round(part.Height * scale));
        }
    }
}
