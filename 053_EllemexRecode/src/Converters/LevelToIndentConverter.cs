/*
 * Converts an integer nesting level into a left margin of 19 units per level, so level 2 gives
 * Thickness(38, 0, 0, 0); a non-int value throws on the cast.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Ellemex.Recode.Converters
{
    public class LevelToIndentConverter : IValueConverter
    {
        const double c_IndentSize = 19.0;

        public object Convert(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            return new Thickness((int)o * c_IndentSize, 0, 0, 0);
        }

        public object ConvertBack(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
