/*
 * Adapts a System.Drawing color transformation to WPF media colors. It copies the four 8-bit
 * channels into a System.Drawing.Color, runs the wrapped transformation, and copies the channels
 * back.
 */
using System;
using System.Drawing;
using System.Windows.Media;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.UXLibrary.Skins
{
    [CLSCompliant(false)]
    public class MediaColorByDrawingColorTransformation : IMediaColorTransformation
    {
        /// <summary>
        /// The constructor does not check this value, so a null transformation surfaces only when
        /// Transform runs.
        /// </summary>
        private Toolkit.IColorTransformation iColorTransformation;

        public MediaColorByDrawingColorTransformation(Toolkit.IColorTransformation ict)
        {
            iColorTransformation = ict;
        }

        public System.Windows.Media.Color Transform(System.Windows.Media.Color c)
        {
            // Only the byte channels are carried over, so a color built from scRGB floats reaches
            // the transformation as its 8-bit values.
            var draw = System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B);
            var newDraw = iColorTransformation.Transform(draw);

            var mediaNew = System.Windows.Media.Color.FromArgb(
                                        newDraw.A,
                                        newDraw.R,
                                        newDraw.G,
                                        newDraw.B);

            return mediaNew;
        }
    }
}
