using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ellemex.Recode.Converters
{
    /// <summary>
    /// True hides (Collapsed), false and a value that is not a bool show (Visible).
    /// </summary>
    public class InverseBooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
