using System;
using System.Drawing;
using System.Globalization;

namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// Class added to help with coping with colours. It represents the colour in HSV
    /// agreement:
    /// Hue: 0-360, red-based, percentage values are added like 110% in a computer application would be 110/360.0
    /// Saturation: 0-1, 0.0 means that you have a dull grey/black/white, 1 is full colour.
    /// 1 - (Min(R,G,B)/(float)Max(R, G, B) ;-)
    /// Value: 0-1, 0.0 is a black, 1.0 colour is full of brightness. Max(R, G, B)/255;
    /// </summary>
    public class HsvColor
    {
        public HsvColor(Color c)
        {
            double h, s, v;
            HsvColor.ColorToHsv(c, out h, out s, out v);
            this.Hue = h;
            this.Saturation = s;
            this.Value = v;
        }
        public static implicit operator Color(HsvColor hc)
        {
            return ColorFromHsv(hc.Hue, hc.Saturation, hc.Value);
        }
        public static implicit operator HsvColor(Color c)
        {
            return new HsvColor(c);
        }
        /// <summary>
        /// Formatted in english language to HSV. Useful for editing the color in an XML file.
        /// </summary>
        public override string ToString()
        {
            string o = String.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}", Hue, Saturation, Value);
            return o;
        }
        public double Hue { get; set; }
        public double Saturation { get; set; }
        public double Value { get; set; }
        /// <summary>
        /// S = 1 - (min(R,B,G) / max (R, B, G))
        /// V = max(R,G,B)/255.0
        /// H = Color.GetHue();
        /// </summary>
        /// <param name="color"></param>
        /// <param name="hue"></param>
        /// <param name="saturation"></param>
        /// <param name="value"></param>
        public static void ColorToHsv(Color color, out double hue, out double saturation, out double value)
        {
            int max = Math.Max(color.R, Math.Max(color.G, color.B));
            int min = Math.Min(color.R, Math.Min(color.G, color.B));

            // GetHue returns 0 to 360 and gives 0 for greys, so a grey's hue carries no
            // information.
            hue = color.GetHue();
            // Guards black, where max is 0 and the division would yield NaN.
            saturation = (max == 0) ? 0 : 1d - (1d * min / max);
            value = max / 255d;
        }
        /// <param name="hue">Hue (0-360)</param>
        /// <param name="saturation">Saturation (0-1)</param>
        /// <param name="value">Value (0-1)</param>
        public static Color ColorFromHsv(double hue, double saturation, double value)
        {
            // The double modulo maps negative hues into 0 to 5, so -60 gives sector 5 and 420
            // gives sector 1.
            int hi = ((Convert.ToInt32(Math.Floor(hue / 60)) % 6) + 6) % 6;
            // Fractional position inside the 60-degree sector; it stays in [0,1) for negative hues
            // because Floor rounds down.
            double f = hue / 60 - Math.Floor(hue / 60);

            value = value * 255;
            // Components are rounded, not truncated. Inputs outside 0 to 1 give values outside 0
            // to 255, which FromArgb rejects.
            int v = Convert.ToInt32(value);
            int p = Convert.ToInt32(value * (1 - saturation));
            int q = Convert.ToInt32(value * (1 - f * saturation));
            int t = Convert.ToInt32(value * (1 - (1 - f) * saturation));

            if (hi == 0)
                return Color.FromArgb(255, v, t, p);
            else if (hi == 1)
                return Color.FromArgb(255, q, v, p);
            else if (hi == 2)
                return Color.FromArgb(255, p, v, t);
            else if (hi == 3)
                return Color.FromArgb(255, p, q, v);
            else if (hi == 4)
                return Color.FromArgb(255, t, p, v);
            else
                return Color.FromArgb(255, v, p, q);
        }
    }
}
