/*
 * Shows an element only when its bound value exists. Null gives Collapsed, so the element takes no
 * layout space; any other value, of any type, gives Visible. ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MITETOR.WebCommunity.Export.Controls
{
	public class CategoriesToVisibilityConverter : IValueConverter
	{
		#region IValueConverter implementation
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
				return Visibility.Collapsed;
			return Visibility.Visible;
		}

		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
		#endregion
	}
}
