/*
 * Turns a double into a width. Up to 100 it takes two thirds of the value; between 100 and 500 the
 * factor falls linearly to one third, and from 500 on it stays at one third. So 60 gives 40, 300
 * gives a factor of 0.5 and a width of 150, and 600 gives 200. Input that is not a double gives
 * 0.0.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ellemex.Framework.UXLibrary.Helper
{
    public class ProgressBarGlowWidthConverter : IValueConverter
    {
        #region IValueConverter-Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is double))
                return 0.0;
            double percent = (double)value;

            double perc = 2.0 / 3.0;
            if (percent >= 500) perc = 1.0 / 3.0;
            else if (percent > 100) perc = perc - ((percent - 100) / (500 - 100) * (1.0 / 3.0)); // 100 -> 0,67;  500 -> 0,33
            percent *= perc;
            return percent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
