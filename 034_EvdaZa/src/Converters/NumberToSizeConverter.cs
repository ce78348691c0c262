namespace EvdaZa.Converters {
  using System;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Data;

  /// <summary>
  /// Turns one number into a square Size, or into a Size whose height is the number plus an offset
  /// parameter.
  /// </summary>
  public class NumberToSizeConverter : IValueConverter {
    /// <summary>
    /// Converts a Number<see langword="double" /> value to a <see cref="System.Windows.Size"/> by adding an optional offset parameter.
    /// </summary>
    /// <param name="value">The value<see langword="double" />.</param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>
    /// A Size with the converted Number in height and width.
    /// </returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      double fieldSize = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
      if (parameter != null) {
        // The offset only changes the height, so 20 with parameter "4" gives width 20 and height
        // 24; a parameter that is not a number throws.
        double offsetSize = System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
        return new Size(fieldSize, fieldSize + offsetSize);
      } else {
        return new Size(fieldSize, fieldSize);
      }
    }

    /// <summary>
    /// Converting back is not supported.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>
    /// Never returns.
    /// </returns>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
      throw new NotImplementedException();
    }
  }
}
