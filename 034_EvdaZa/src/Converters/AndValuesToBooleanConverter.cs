/*
 * Multi-binding converter that yields true when every bool among the bound values is true. Values
 * that are not bool are ignored, so an input with no bools at all also gives true. Converting back
 * is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace EvdaZa.Converters
{
    public class AndValuesToBooleanConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            try
            {
                return values.OfType<bool>().All(item => item);
            }
            catch (InvalidCastException)
            {
                return false;
            }
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
