/*
 * One-way value converter that subtracts 12 from a numeric value and floors the result at 0; null,
 * or a value that throws InvalidCastException, gives 0.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Elnolin.Plugins.FaceRecognition.Converters
{
  public class DecreasedSizeConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      try
      {
        if (value == null)
        {
          return 0d;
        }
        // Example: 40 gives 28, and 10 gives 0.
        double v = System.Convert.ToDouble(value, CultureInfo.InvariantCulture) - 12d;
        return (v > 0) ? v : 0d;
      }
      catch (InvalidCastException)
      {
        return 0d;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
