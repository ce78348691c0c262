using System;
using System.Linq;
using System.Globalization;
using System.Windows.Data;
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
    //right now it's converting raw values that came from ImapiDevice(and coincidentally from StringConstants) into resource keys
    //in the Burn.UI dll

    [ValueConversion(typeof(string), typeof(string))]
    class InterfaceNameToResKeyConverter: IValueConverter
    {

        #region IValueConverter Members

        /// <summary>
        /// converts interface name into a resource key that can be used to fetch the icon representing the interface
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a string, including null, yields null rather than a resource
            // key.
            string strInterface = value as string;

            if (strInterface == null)
            {
                return null;
            }

            // Lower-casing makes the match case-insensitive, so every case label below must be
            // written in lower case.
            string strInterfaceName = strInterface.ToLower();

            //grab the corresponding string
            switch (strInterfaceName)
            {
                case "ide":
                    return "Ellemex.Framework.Burn.UI.IDE"; 
                case "scsi":
                    return "Ellemex.Framework.Burn.UI.SCSI";
                case "serial ata":
                    return "Ellemex.Framework.Burn.UI.SerialATA";
                case "usb":
                    return "Ellemex.Framework.Burn.UI.USB"; 
                case "usb 1":
                    return "Ellemex.Framework.Burn.UI.USB1"; 
                case "usb 2":
                    return "Ellemex.Framework.Burn.UI.USB2"; 
                case "ieee 1394":
                    return "Ellemex.Framework.Burn.UI.IEEE1394"; 
                case "virtual device":
                    return "Ellemex.Framework.Burn.UI.VirtualDevice";
                // An unrecognised interface name gives null, so the binding finds no resource key
                // and no interface icon is shown.
                default:
                    //NOTE: this shouldn't even happen unless we encounter a totaly unknown device
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
