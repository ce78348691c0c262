using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ellemex.Recode.Properties
{
    /// <summary>
    /// The pictures Recode draws into its output: the picture that replaces
    /// the DVD items left out, and the watermark of the demo version (light stripes on black, the
    /// black of which is made transparent when it is laid over the video).
    /// </summary>
    public static class Resources
    {
        public static Bitmap DvdDefaultDisablePicture
        {
            get
            {
                var bitmap = new Bitmap(720, 576);
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.Black);
                }
                return bitmap;
            }
        }

        public static Bitmap BackgroundImage
        {
            get
            {
                var bitmap = new Bitmap(640, 360);
                using (var graphics = Graphics.FromImage(bitmap))
                using (var brush = new HatchBrush(HatchStyle.WideUpwardDiagonal, Color.FromArgb(160, 255, 255, 255), Color.Black))
                {
                    graphics.FillRectangle(brush, 0, 0, bitmap.Width, bitmap.Height);
                }
                return bitmap;
            }
        }
    }
}
