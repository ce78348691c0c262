using System.Windows;

namespace EvdaZa.Extensions
{
	public static class GeometryExtensions
	{
		public static bool IsInfinityOrNaN(this double value)
		{
			return double.IsInfinity(value) || double.IsNaN(value);
		}

		/// <summary>
		/// True when the size covers no area: empty, or zero or not a number in either edge.
		/// </summary>
		public static bool HasEmptyArea(this Size size)
		{
			return size.IsEmpty || !(size.Width > 0) || !(size.Height > 0);
		}

		/// <summary>
		/// True when the rectangle covers no area: empty, or zero or not a number in either edge.
		/// </summary>
		public static bool HasEmptyArea(this Rect rect)
		{
			return rect.IsEmpty || !(rect.Width > 0) || !(rect.Height > 0);
		}
	}
}
