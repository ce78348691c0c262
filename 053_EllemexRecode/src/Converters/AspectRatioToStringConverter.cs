/*
 * Turns a double aspect ratio into a display string. It uses a named ratio from a fixed table when
 * the value lies within 1% of one, and otherwise prints the number with up to two decimals; any
 * failure yields an empty string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ellemex.Recode.Converters
{
    internal class AspectRatioToStringConverter : IValueConverter
    {
        static Dictionary<Double, string> _table = new Dictionary<double, string>()
        {
            {1, "1:1"},
            {2, "2:1"},
            {2.35, "2.35:1"},
            {3/2d, "3:2"},
            {4/3d, "4:3"},
            {5/3d, "5:3"},
            {5/4d, "5:4"},
            {7/3d, "7:3"},
            {8/5d, "8:5"},
            {8/9d, "8:9"},
            {12/11d, "12:11"},
            {14/9d, "14:9"},
            {16/9d, "16:9"},
            {16/11d, "16:11"},
            {16/15d, "16:15"},
        };
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var aspect = (double)value;
                // The tolerance scales with the value: for 1.78 it is 0.0178, and 16/9 (1.7778)
                // differs by 0.0022, so "16:9" is returned.
                var epsilon = aspect * 0.01;

                foreach (var item in _table)
                {
                    if (Math.Abs(item.Key - aspect) <= epsilon)
                    {
                        return item.Value;
                    }
                }

                // Without a table match, 1.85 gives "1.85" using the current culture's decimal
                // separator.
                return string.Format("{0:0.##}", aspect); ;
            }
            catch (Exception)
            {

            }
            // A value that is not a boxed double, including null, throws in the cast above and
            // ends up here.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {            
            throw new NotImplementedException();
        }

        #endregion
    }
}
