using System;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Windows.Data;
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
    [ValueConversion(typeof(OpticalDevice), typeof(string))]
    class DeviceNameConverter: IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            OpticalDevice device = value as OpticalDevice;

            if (device == null)
            {
                return null;
            }

            StringBuilder buf = new StringBuilder();

            //drive letter
            char driveLetter = device.DriveLetter;
            // Characters outside these ranges give no drive prefix. The range '@' to 'z' also
            // takes in '[' through '`'.
            if (driveLetter >= '0' && driveLetter <= '9' || //numbers
                driveLetter >= '@' && driveLetter <= 'z')   //capital/regular letters and those in between
            {
                // Upper-casing gives "E: " for 'e'.
                buf.Append(char.ToUpper(driveLetter) + ": ");
            }

            //vendor
            if (!string.IsNullOrEmpty(device.VendorName))
            {
                //hide "ELLEMEX Image Recorder" in case this is it
                if (!(device.VendorName.ToLower() == "ellemex" &&
                      device.ProductName.ToLower() == "image recorder"))
                {
                    // The vendor is followed by a space, giving "E: Vendor Product". ProductName
                    // is lower-cased here and must not be null when the vendor is "ellemex".
                    buf.Append(device.VendorName + " ");
                }
            }

            //product name
            buf.Append(device.ProductName);

            return buf.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
