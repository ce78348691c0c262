/*
 * Binding converter that wraps an IMediaSource in a new MediaSourceDebugVM. Any other value,
 * including null, converts to null, and converting back throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Ellemex.Recode.ViewModels;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Dialogs
{
    public class JobToVMConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var mediaSource = value as IMediaSource;

            if (mediaSource == null)
                return null;

            return new MediaSourceDebugVM(mediaSource);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
