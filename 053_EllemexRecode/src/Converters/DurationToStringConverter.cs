/*
 * Formats a TimeSpan as a clock-style string rounded up to whole seconds, with an optional
 * localized day count and an optional prefix. Hours are shown only when needed or requested. The
 * XAML converter parameter and the static overloads both feed the same Format routine. The
 * parameter "AlwaysShowHours" forces the hours field instead of acting as a prefix.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Data;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Converters
{
    public class DurationToStringConverter : IValueConverter
    {
        #region IValueConverter Members
        private static string Format(TimeSpan timeSpan, string prefix)
        {
            StringBuilder sb = new StringBuilder();
            CultureInfo provider = CultureInfo.CurrentCulture;            

            #region Round to Second, as WPF MediaElement.Position is not accurate
            // Ceiling rounds up, so 61.2 seconds becomes 62 and prints "01:02".
            timeSpan = TimeSpan.FromSeconds(Math.Ceiling(timeSpan.TotalSeconds));
            #endregion

            #region Days
            // 90,000 seconds is one day plus one hour, giving the singular day word followed by
            // "01:00:00".
            int nDays = (int)timeSpan.TotalDays;

            if (0 < nDays)
            {
                sb.AppendFormat(provider, "{0} {1} ", nDays, nDays == 1 ? StringLoader.LoadString("idsDay") : StringLoader.LoadString("idsDays"));
                timeSpan = timeSpan.Subtract(TimeSpan.FromDays(nDays));
            }
            #endregion

            #region Hours
            bool showHours = false;
            if (!string.IsNullOrEmpty(prefix))
            {
                showHours = prefix.Equals("AlwaysShowHours", StringComparison.InvariantCultureIgnoreCase);
            }

            // Hours always appear once days were written, so a day count is never followed by a
            // bare minutes:seconds pair.
            if (showHours || 0 < timeSpan.Hours || 0 < nDays)
            {                
                sb.AppendFormat(provider, "{0:00}{1}{2:00}{1}{3:00}", 
                    timeSpan.Hours, 
                    provider.DateTimeFormat.TimeSeparator, 
                    timeSpan.Minutes, 
                    timeSpan.Seconds);
            }
            else
            {                
                sb.AppendFormat(provider, "{0:00}{1}{2:00}", 
                    timeSpan.Minutes, 
                    provider.DateTimeFormat.TimeSeparator, 
                    timeSpan.Seconds);
            }
            #endregion


            // Any other non-empty parameter is prepended as it is, e.g. "-" gives "-01:02";
            // "AlwaysShowHours" itself is never printed.
            if (0 < sb.Length && !showHours && !string.IsNullOrEmpty(prefix))
            {
                sb.Insert(0, prefix);
            }

            return sb.ToString();
        }

        public static string Convert(TimeSpan value)
        {
            return Convert(value, null);
        }

        public static string Convert(TimeSpan value, string prefix)
        {
            return Format(value, prefix);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-TimeSpan value fails the assertion and then throws on the cast.
            Trace.Assert(value is TimeSpan, "Invalid usage of DurationToStringConverter");
            return Format((TimeSpan)value, parameter as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
