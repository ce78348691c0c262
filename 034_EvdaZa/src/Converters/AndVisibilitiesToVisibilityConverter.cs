/*
 * Multi-binding converter that returns Visible only when every Visibility among the bound values
 * is Visible, and Collapsed otherwise. Hidden counts as not visible, values of other types are
 * ignored, and an input with no Visibility values gives Visible. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace EvdaZa.Converters
{
    public class AndVisibilitiesToVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            try
            {
                return values.OfType<Visibility>().All(item => item == Visibility.Visible) ? Visibility.Visible : Visibility.Collapsed;
            }
            catch (InvalidCastException)
            {
                return Visibility.Collapsed;
            }
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
