/*
 * Maps true to full opacity 1.0 and false to half opacity 0.5; a value that is not a boxed bool
 * throws on the cast, and converting back is not supported.
 */
using System;
using System.Windows.Data;

namespace Ellemex.Recode.Converters
{
    internal class BoolToTransparencyConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            return (bool)o ? 1.0 : 0.5;
        }

        public object ConvertBack(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
