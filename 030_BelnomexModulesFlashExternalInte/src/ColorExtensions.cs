using System.Drawing;
using System.Globalization;

namespace Belnomex.Modules.Flash.ExternalInterface
{
	internal static class ColorExtensions
	{
		/// <summary>
		/// Formats the color as #RRGGBB, the form Flash takes for bgcolor; alpha is dropped.
		/// </summary>
		public static string ToHtml(this Color color)
		{
			return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
		}
	}
}
