/*
 * Multi-binding converter that yields true when any bound value is a boolean true; non-boolean
 * entries are skipped, and converting back is unsupported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace EvdaZa.Converters
{
  public class OrValuesToBooleanConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      try
      {
        return values.OfType<bool>().Any(item => item);
      }
      catch(InvalidCastException)
      {
        return false;
      }
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
