using System;
using System.Windows;
using System.Windows.Data;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Converter mapping a boolean to Visible or Hidden, because the standard
    /// BooleanToVisibilityConverter maps false to Collapsed instead of Hidden
    /// </summary>
    public class BooleanToVisibileOrHiddenConverter : IValueConverter
    {
        #region IValueConverter methods

        /// <summary>
        /// Show or hide an element depending on the value it gets mappend to
        /// </summary>
        public object Convert(object value, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a bool falls through to Visible rather than throwing.
            try
            {
                return ((bool)value) ? Visibility.Visible : Visibility.Hidden;
            }
            catch(Exception)
            {
            }
            return Visibility.Visible;
        }


        /// <summary>
        /// Converts a value back
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            // One-way only; binding back throws.
            throw new NotImplementedException();
        }
        #endregion
    }
}
