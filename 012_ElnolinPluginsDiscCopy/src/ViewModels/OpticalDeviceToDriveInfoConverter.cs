using System;
using System.Windows.Data;

namespace Elnolin.Plugins.DiscCopy.ViewModels
{
    public class OpticalDeviceToDriveInfoConverter : IValueConverter
    {
        /// <summary>
        /// The "forward" conversion.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not an OpticalDevice, null included, yields null.
            Ellemex.Framework.Burn.ViewModel.OpticalDevice device = value as Ellemex.Framework.Burn.ViewModel.OpticalDevice;
            if (device == null)
                return null;
            // Image recorders get no drive-letter prefix; a drive with letter E shows "E: "
            // followed by vendor and product.
            string driveText = device.IsImageRecorder ? "" : device.DriveLetter + ": ";
            // Vendor and product are always joined by one space, even when either one is empty.
            driveText += device.VendorName + " " + device.ProductName;
            return driveText;
        }

        /// <summary>
        /// We don't need to get any data from UI elements, so we don't implement the 
        /// method. If called, it will throw an exception.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
