/*
 * Converts a binding value to a bool. It gives true when the value is not a string, null included,
 * or is exactly "*", and false for every other string. ConvertBack always returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace MITETOR.WebCommunity.Export.Controls
{
	public class AsteriskToVisibilityConverter : IValueConverter
	{
		#region IValueConverter implementation
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(value is string))
				return true;
			var stringValue = value as string;
			return stringValue == "*" ? true : false;
		}

		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
		#endregion
	}
}
