using System;
using System.Windows.Data;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Converters
{
    /// <summary>
    /// Converts an empty string to the 'NotAvailable' string
    /// </summary>
    public class ToNotAvailableConverter : IValueConverter
    {
        /// <summary>
        /// Returns 'NotAvailable' string if the value (string) is null or empty, otherwise return the value itself.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a string falls through to the not-available text, as null or
            // empty does.
            try
            {
                if(!string.IsNullOrEmpty((string)value))
                {
                    return (string)value;
                }
            }
            catch(Exception)
            {
            }
            return StringLoader.LoadString("idsNotAvailable");
        }

        /// <summary>
        /// Converts a value back
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, 
                                  System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
