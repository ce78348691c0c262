using System;
using System.Globalization;
using System.Windows.Data;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Converters
{
    /// <summary>
    /// Shows a sampling rate in kHz, e.g. "44.1 kHz".
    /// </summary>
    public class SamplingRateToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var rate = System.Convert.ToInt32(value, culture);
            if (rate <= 0)
            {
                return string.Empty;
            }
            return string.Format(culture, "{0:0.#} {1}", rate / 1000.0, StringLoader.LoadString("idsUnit_kHz"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
