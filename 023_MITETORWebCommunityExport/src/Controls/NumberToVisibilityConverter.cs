/*
 * Turns a bound int into a bool that is true only above zero, so 3 gives true and 0 or -2 give
 * false. A null or non-int value makes the unboxing cast throw.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace MITETOR.WebCommunity.Export.Controls
{
	public class NumberToVisibilityConverter : IValueConverter
	{
		#region IValueConverter implementation
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			return (int)value > 0;
		}

		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
		#endregion
	}
}
