using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ellemex.Recode.Converters
{
    /// <summary>
    /// Visible when the number (e.g. a height) is greater than the parameter, else Collapsed; an
    /// unset (NaN) height shows.
    /// </summary>
    public class GreaterThanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double number = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return double.IsNaN(number) || number > System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture)
                ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
