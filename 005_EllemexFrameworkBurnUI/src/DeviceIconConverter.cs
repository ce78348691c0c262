/*
 * Maps an OpticalDevice to a pack URI for a large recorder icon in the Burn.UI assembly's
 * RecorderIcons folder. A value that is not an OpticalDevice gives null, and ConvertBack is not
 * supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
    [ValueConversion(typeof(OpticalDevice), typeof(string))]
    class DeviceIconConverter: IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            OpticalDevice device = value as OpticalDevice;

            if (device == null)
            {
                return null;
            }

            string iconURI = "pack://application:,,,/Burn.UI;Component/RecorderIcons/";

            // Checked in priority order: image, BD, DVD, then CD for anything else. A device
            // reporting both BD and DVD gets the BD icon, e.g.
            // ".../RecorderIcons/BD_Recorder.png".
            if (device.IsImageRecorder)
            {
                iconURI += "Image_Recorder";
            }
            else if (device.IsBDRecorder)
            {
                iconURI += "BD_Recorder";
            }
            else if (device.IsDVDRecorder)
            {
                iconURI += "DVD_Recorder";
            }
            else
            {
                iconURI += "CD_Recorder";
            }
            
            // The extension is added once after the branch, so every name ends in ".png".
            iconURI += ".png";

            return iconURI;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
