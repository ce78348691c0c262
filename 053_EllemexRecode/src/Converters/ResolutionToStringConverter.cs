/*
 * Formats a Resolution for display and names the TV system for the two standard DVD frame sizes.
 * 720 x 576 gives "PAL 720 x 576", 720 x 480 gives "NTSC 720 x 480", and anything else gives plain
 * "W x H".
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Converters
{
    // This is needed to support VCD only devices that are using a custom profile
    // with bad values for resolution. 
    class ResolutionToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type check also rejects null, so the cast below cannot yield null.
            if (value is Resolution)
            {
                var resolution = value as Resolution;
                if (resolution.Horizontal == 720 && resolution.Vertical == 576)
                {
                    return string.Format( "PAL {0} x {1}", resolution.Horizontal, resolution.Vertical);
                }
                else if (resolution.Horizontal == 720 && resolution.Vertical == 480 )
                {
                    return String.Format( "NTSC {0} x {1}", resolution.Horizontal, resolution.Vertical);
                }

                return String.Format( "{0} x {1}", resolution.Horizontal, resolution.Vertical);
            }

            // Null or any non-Resolution value shows as an empty string rather than null.
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Display only; editing the text back is not supported.
            throw new NotSupportedException();
        }
    }
}
