using System;
using System.Globalization;
using System.Windows.Data;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Converters
{
    /// <summary>
    /// Shows a frame rate with three decimals and its unit, e.g. "29.970 fps".
    /// </summary>
    public class FramerateToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var frameRate = System.Convert.ToDouble(value, culture);
            if (frameRate <= 0)
            {
                return string.Empty;
            }
            return string.Format(culture, "{0:F3} {1}", frameRate, StringLoader.LoadString("idsUnit_fps"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
