/*
 * Each method adjusts one HSV component of a Color by converting it to HsvColor, changing the
 * component and converting back. The result always has alpha 255, because ColorFromHsv builds it
 * that way.
 */
using System.Drawing;

namespace Ellemex.Framework.Toolkit
{
    public static class ColorExtensions
    {
        public static Color AddHue(this Color c, double delta)
        {
            HsvColor hc = c;
            // Hue is not wrapped here; ColorFromHsv folds it, so 350 plus 20 gives 370, which
            // renders like 10.
            hc.Hue += delta;
            return hc;
        }

        public static Color SetHue(this Color c, double hue)
        {
            Color csa = new HsvColor(c) { Hue = hue };
            return csa;
        }

        public static Color MultiplySaturation(this Color c, double factor)
        {
            HsvColor hc = c;
            hc.Saturation *= factor;
            if (hc.Saturation < 0) hc.Saturation = 0;
            else if (hc.Saturation > 1) hc.Saturation = 1;
            return hc;
        }

        public static Color MultiplyBrightness(this Color c, double factor)
        {
            HsvColor hc = c;
            hc.Value *= factor;
            if (hc.Value < 0) hc.Value = 0;
            else if (hc.Value > 1) hc.Value = 1;
            return hc;
        }
    }
}
