/*
 * A multi-binding converter that formats all bound values with the format string given as the
 * converter parameter; converting back is refused.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace MITETOR.Utils.Client.Converter
{
    public class StringFormatConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string format = (string)parameter;
            // Example: parameter "{0} of {1}" with values 3 and 5 gives "3 of 5"; a null culture
            // falls back to the format overload without a provider.
            return culture != null ? string.Format(culture, format, values) : string.Format(format, values);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("No back conversion allowed!");
        }
        #endregion
    }
}
