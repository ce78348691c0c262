using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Converts the audio streams enabled property to a bool value.
    /// If any audio stream in a media source is enabled, the result is true.
    /// If there are none, the result is false.
    /// </summary>
    public class AnyAudioSelectedToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var source = value as IMediaSource;
            // True only if at least one audio stream anywhere below the source is enabled; a
            // source with no audio streams gives false. A value that is not an IMediaSource yields
            // null for source.
            return source != null && source.Descendants().Where(i => i is IAudioStream && i.Enabled).Any();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding is one-way only; nothing converts a bool back into a source.
            throw new NotImplementedException();
        }
    }
}
