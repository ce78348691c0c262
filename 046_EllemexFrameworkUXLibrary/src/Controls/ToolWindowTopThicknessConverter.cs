/*
 * Derives a new Thickness from a bound Thickness by keeping its left value, or using 10 when that
 * is zero, and fixing top at -1, right at 9 and bottom at 0. Converting back is not supported.
 */
using System;
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Controls {
    internal class ToolWindowTopThicknessConverter : System.Windows.Data.IValueConverter {
        #region Convert

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            Thickness parentThickness = (Thickness)value;

            double left = parentThickness.Left;
            if (left == 0) {
                // adjust for client-edge window style
                left = 10;
            }

            // Example: a parent of (0,4,4,4) gives (10,-1,9,0), and a parent left of 3 gives
            // (3,-1,9,0).
            return new Thickness(left, -1, 9, 0);
        }

        #endregion

        #region ConvertBack

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }

        #endregion
    };
}
