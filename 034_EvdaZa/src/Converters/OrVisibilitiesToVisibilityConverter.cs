/*
 * Multi-binding converter that makes an element Visible when any bound Visibility value is
 * Visible, and collapses it otherwise.
 */
using System;
using System.Linq;
using System.Windows;
using System.Globalization;
using System.Windows.Data;

namespace EvdaZa.Converters
{
    public class OrVisibilitiesToVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // OfType drops inputs that are not Visibility values. Hidden and non-Visibility
                // inputs therefore never count, and an empty array gives Collapsed.
                return values.OfType<Visibility>().Any(item => item == Visibility.Visible) ? Visibility.Visible : Visibility.Collapsed;
            }
            catch (InvalidCastException)
            {
                return Visibility.Collapsed;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The converter only works one way.
            throw new NotSupportedException();
        }

        #endregion
    }
}
