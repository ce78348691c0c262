using System;
using System.Globalization;
using System.Windows.Data;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.Converters
{
    /// <summary>
    /// Shows a channel count by the name of its layout (mono, stereo, 5.1 …), else as a number.
    /// </summary>
    public class AudioChannelsToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var channels = System.Convert.ToInt32(value, culture);
            if (channels <= 0)
            {
                return string.Empty;
            }
            if (Enum.IsDefined(typeof(AudioChannel), channels))
            {
                return ((AudioChannel)channels).GetLocalizedDescription();
            }
            return channels.ToString(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
