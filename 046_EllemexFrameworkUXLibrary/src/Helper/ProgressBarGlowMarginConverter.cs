/*
 * Turns a double into a Thickness with only a left margin. Values up to 100 pass through
 * unchanged. From 100 to 500 they are scaled by a factor that falls from 1 to 0, and from 500
 * upward the margin is 0. For example, 300 gives a factor of 0.5 and a margin of 150. Input that
 * is not a double gives null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ellemex.Framework.UXLibrary.Helper
{
    public class ProgressBarGlowMarginConverter : IValueConverter
    {
        #region IValueConverter-Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is double))
                return null;
            double percent = (double)value;

            double perc = 1;
            if (percent >= 500) perc = 0;
            else if (percent > 100) perc = perc - ((percent - 100) / (500 - 100));  // 100 -> 1.0;   500 -> 0.0
            percent *= perc;

            return new Thickness(percent, 0, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
