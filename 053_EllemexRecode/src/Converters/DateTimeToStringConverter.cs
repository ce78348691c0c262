using System;
using System.Globalization;
using System.Windows.Data;

namespace Ellemex.Recode.Converters
{
    /// <summary>
    /// Shows a date and time in the short date and time pattern of the culture.
    /// </summary>
    public class DateTimeToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime))
            {
                return string.Empty;
            }
            return ((DateTime)value).ToString("g", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
