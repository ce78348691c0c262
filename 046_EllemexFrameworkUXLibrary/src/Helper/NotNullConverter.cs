/*
 * A binding converter that reports whether the bound value is non-null, as a boxed bool. It only
 * works one way, since ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Ellemex.Framework.UXLibrary.Helper
{
    public class NotNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
