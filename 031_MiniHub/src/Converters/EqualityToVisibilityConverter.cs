/*
 * Shows or hides an element by comparing a bool binding value with a bool that the converter
 * parameter gives as a string. Conversion works in one direction only.
 */
namespace MiniHub.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using System.Globalization;

    /// <summary>
    /// Calculates if two objects are equal and returns a <see cref="Visibility.Visible"/>.
    /// Otherwise it returns <see cref="Visibility.Hidden"/>.
    /// </summary>
    public class EqualityToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return null;
            }

            if (value.GetType() != typeof(bool) || parameter.GetType() != typeof(string))
            {
                return null;
            }

            // Only the text "true", in any letter case, counts as true. Any other string counts as
            // false, so "TRUE" with value true gives Visible, while "no" with value true gives
            // Hidden.
            bool unequal = ((string)parameter).Equals("true", StringComparison.OrdinalIgnoreCase);

            return (bool)value == unequal ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
