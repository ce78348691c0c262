/*
 * WPF converter that divides the bound value by the converter parameter and multiplies it back in
 * ConvertBack, parsing both with the invariant culture.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace EvdaZa.Converters
{
  public class DivideConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      try
      {
        // Missing input returns the boxed integer 0, not a double.
        if (value == null || parameter == null)
        {
          return 0;
        }
        // Example: value 100 with parameter "4" gives 25.0; a zero parameter gives Infinity or NaN
        // rather than an exception.
        return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) / System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
      }
      catch (InvalidCastException)
      {
        return 0;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      try
      {
        if (value == null || parameter == null)
        {
          return 0;
        }
        return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) * System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
      }
      catch (InvalidCastException)
      {
        return 0;
      }
    }
  }
}
