/*
 * Formats a byte count as the localized "idsSize" label followed by the size text, for the source
 * info header on the disc import page; it converts one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Diagnostics.CodeAnalysis;
using Ellemex.Recode.Resources;
using Ellemex.Recode.Converters;

namespace Ellemex.Recode.Views
{
    /// <summary>
    /// Converter for the header of the source info on the disc import page.
    /// </summary>
    public class DiscSourceInfoConverter:IValueConverter
    {
        #region IValueConverter Members

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An unset binding value shows as size 0; any other value must be a boxed long, or the
            // cast throws.
            return StringLoader.LoadString("idsSize") + " " + Recode.Converters.FileSizeToStringConverter.Parse(value == DependencyProperty.UnsetValue ? 0 : (long)value);

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }

}
