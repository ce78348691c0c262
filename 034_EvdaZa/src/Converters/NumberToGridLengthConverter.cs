namespace EvdaZa.Converters {
  using System;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Data;

  /// <summary>
  /// Maps a number to a pixel GridLength, with an optional "multiplier,offset" string parameter.
  /// </summary>
  public class NumberToGridLengthConverter : IValueConverter {
    /// <summary>
    /// Converts a numeric value to a <see cref="System.Windows.GridLength"/> by applying an optional multiplier and offset parameter.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="targetType">The target type.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="culture">The culture.</param>
    /// <returns>A non-negative grid length, or null if the value cannot be converted.</returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      try {
        // get the value
        double fieldSize = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);

        // apply the multiplacator and offset parameter, if existing
        if (parameter is string) {
          // "0.5,10" on a value of 100 gives 100 * 0.5 + 10 = 60; a single part only multiplies.
          string[] parts = ((string)parameter).Split(new char[] { ',' });
          if (parts.Length > 0) {
            fieldSize *= System.Convert.ToDouble(parts[0], CultureInfo.InvariantCulture);
          }
          if (parts.Length > 1) {
            fieldSize += System.Convert.ToDouble(parts[1], CultureInfo.InvariantCulture);
          }
        }

        // create and return the grid length instance, making sure that the value is not negative
        return new GridLength(Math.Max(0.0, fieldSize));
      } catch (InvalidCastException) { }

      // Only an InvalidCastException gives null; a FormatException from a bad parameter string
      // still propagates.
      return null;
    }

    /// <summary>
    /// Converting back is not supported.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="targetType">The target type.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="culture">The culture.</param>
    /// <returns>Never returns.</returns>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
      throw new NotImplementedException();
    }
  }
}
