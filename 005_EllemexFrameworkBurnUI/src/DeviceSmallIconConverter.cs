/*
 * Maps an OpticalDevice to a pack URI for a small recorder icon under RecorderIconsSmall, using
 * the same priority as the large-icon converter. Any value that is not an OpticalDevice gives
 * null, and ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
    [ValueConversion(typeof(OpticalDevice), typeof(string))]
    class DeviceSmallIconConverter: IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            OpticalDevice device = value as OpticalDevice;

            if (device == null)
            {
                return null;
            }

            string iconURI = "pack://application:,,,/Burn.UI;Component/RecorderIconsSmall/";

            // Image, BD and DVD are tested in that order and the first match wins. A device
            // matching none of them, including one with no recorder flags, gets
            // CD_RecorderSmall.png.
            if (device.IsImageRecorder)
            {
                iconURI += "Image_RecorderSmall.png";
            }
            else if (device.IsBDRecorder)
            {
                iconURI += "BD_RecorderSmall.png";
            }
            else if (device.IsDVDRecorder)
            {
                iconURI += "DVD_RecorderSmall.png";
            }
            else
            {
                iconURI += "CD_RecorderSmall.png";
            }
            
            return iconURI;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
