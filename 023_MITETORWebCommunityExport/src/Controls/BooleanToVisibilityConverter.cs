/*
 * Maps a bool to a Visibility inversely. False gives Visible, true gives Hidden, which keeps the
 * element's layout space, and null or a non-bool gives Collapsed. ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MITETOR.WebCommunity.Export.Controls
{
	public class BooleanToVisibilityConverter : IValueConverter
	{
		#region IValueConverter implementation
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(value is bool))
				return Visibility.Collapsed;
			var b = (bool)value;
			return !b ? Visibility.Visible : Visibility.Hidden;
		}

		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
		#endregion
	}
}
