using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ellemex.Recode.Converters
{
    /// <summary>
    /// Visible when the number (e.g. a height) is greater than the parameter, else Collapsed; a
    /// value that is not a number (such as an unset height) shows.
    /// </summary>
    public class GreaterThanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double number;
            double limit;
            if (value == null || !double.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                || double.IsNaN(number)
                || !double.TryParse(System.Convert.ToString(parameter, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out limit))
            {
                return Visibility.Visible;
            }
            return number > limit ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
