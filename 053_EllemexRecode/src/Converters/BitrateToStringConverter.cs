/*
 * Formats an integer bits-per-second count with a localized unit. The unit is picked automatically
 * by size, or taken from the converter parameter ("bps", "kbps", "mbps").
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Converters
{
    public class BitrateToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// - "bps" - HZ
        /// - "kbps" - KHZ
        /// - "mbps" - MHZ
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {                        
            var strWanted = parameter as String;
            if (string.IsNullOrEmpty(strWanted)) 
            {
                strWanted= "auto";
            }

            var bitrate = System.Convert.ToInt64(value, System.Globalization.CultureInfo.CurrentCulture);
            // Thresholds are strict, so exactly 1,000,000 falls through to the kbps branch and
            // shows 1000. Each branch also falls through when a different unit is wanted:
            // parameter "kbps" with 2,500,000 skips this branch and shows 2500.
            if (bitrate > 1000000)
            {
                if (strWanted == "auto" || strWanted == "mbps")
                {
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:N1} {1}", bitrate / 1000000.0, StringLoader.LoadString("idsUnit_mbps"));
                }
            }
            if (bitrate > 1000)
            {
                if (strWanted == "auto" || strWanted == "kbps")
                {
                    // Integer division truncates, so 1,999 shows as 1.
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", bitrate / 1000, StringLoader.LoadString("idsUnit_kbps"));
                }
            }
            if (bitrate > 0)
            {
                if (strWanted == "auto" || strWanted == "bps")
                {
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", bitrate, StringLoader.LoadString("idsUnit_bps"));
                }

            }
            

            // Reached for zero or negative rates, for an unknown parameter, or when the wanted
            // unit is too large for the value, e.g. "mbps" with 500,000.
            return  string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {            
            throw new NotImplementedException();
        }
        #endregion
    }
}
