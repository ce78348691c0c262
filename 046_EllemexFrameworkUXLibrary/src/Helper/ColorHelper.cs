/*
 * Scales a color's red, green and blue bytes by a factor, clamped to 0–255, and keeps alpha
 * unchanged.
 */
using System.Windows.Media;

namespace Ellemex.Framework.UXLibrary.Helper {
	/// <summary>
	/// Helper functions for colors.
	/// </summary>
	public static class ColorHelper {
		internal static byte BrightenRgbValue (byte rgb, double factor) {
			// The product is truncated before clamping: 200 × 1.5 = 300 becomes 255, 100 × 0.5
			// gives 50, and a negative factor gives 0.
			int value = (int) (rgb * factor);
			byte result = (byte) (value > 255 ? 255 : value < 0 ? 0 : value);
			return result;
		}

		internal static Color Brighten (Color start, double factor) {
			return new Color {
				R = BrightenRgbValue (start.R, factor),
				G = BrightenRgbValue (start.G, factor),
				B = BrightenRgbValue (start.B, factor),
				A = start.A
			};
		}
	}
}
