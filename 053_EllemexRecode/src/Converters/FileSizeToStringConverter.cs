/*
 * Formats a byte count with a localized unit, stepping by factors of 1024 from bytes up to
 * petabytes. The converter parameter can name a fixed unit from DisplayUnit. Otherwise the first
 * unit whose whole-number count is below 1024 is chosen, shown with two decimals above bytes.
 * Parse applies the automatic mode from code.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Data;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Converters
{
    public class FileSizeToStringConverter : IValueConverter
    {
        /// <summary>
        /// The member names are also the accepted converter parameters, parsed case-sensitively.
        /// </summary>
        private enum DisplayUnit
        {
            Auto,
            Bytes,
            KB,
            MB,
            GB,
            TB,
            PB
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            long fileSize = 0;
            var displayUnit = DisplayUnit.Auto;

            try
            {
                // A value that cannot be cast leaves fileSize at 0 and shows 0 bytes; a
                // non-numeric string throws FormatException, which is not caught here.
                fileSize = System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException e)
            {
                Trace.TraceInformation(e.Message);
            }

            if (fileSize < 0) { return string.Empty; }

            DisplayUnit wantedUnit;

            if (Enum.TryParse(parameter as string, out wantedUnit))
            {
                displayUnit = wantedUnit;
            }

            // The culture argument is replaced, so the output always follows the current culture.
            culture = CultureInfo.CurrentCulture;                        
            if (displayUnit == DisplayUnit.Bytes || (displayUnit == DisplayUnit.Auto && 0 <= fileSize && fileSize < 1024))
            {
                return string.Format(culture, "{0} {1}", fileSize, StringLoader.LoadString("idsUnit_Bytes"));
            }

            // In Auto mode the integer counts pick the unit, while the doubles supply the decimals
            // shown: 1536 gives fsKB 1, so "1.50" KB.
            var fsKB = fileSize / 1024;
            double dKB = fileSize / 1024.0;            
            if (displayUnit == DisplayUnit.KB || (displayUnit == DisplayUnit.Auto && 0 < fsKB && fsKB < 1024))
            {                
                return string.Format(culture, "{0:F2} {1}", dKB, StringLoader.LoadString("idsUnit_KB"));
            }

            
            var fsMb = fsKB / 1024;
            double dMb = dKB / 1024.0;
            // 5,000,000 bytes gives fsKB 4882 and fsMb 4, so "4.77" MB is shown.
            if (displayUnit == DisplayUnit.MB || (displayUnit == DisplayUnit.Auto && 0 < fsMb && fsMb < 1024))
            {
                return string.Format(culture, "{0:F2} {1}", dMb, StringLoader.LoadString("idsUnit_MB"));
            }

            var fsGB = fsMb / 1024;
            double dGB = dMb / 1024.0;
            if (displayUnit == DisplayUnit.GB || (displayUnit == DisplayUnit.Auto && 0 < fsGB && fsGB < 1024))
            {
                return string.Format(culture, "{0:F2} {1}", dGB, StringLoader.LoadString("idsUnit_GB"));
            }

            var fsTB = fsGB / 1024;
            double dTB = dGB / 1024.0;
            if (displayUnit == DisplayUnit.TB || (displayUnit == DisplayUnit.Auto && 0 < fsTB && fsTB < 1024))
            {
                return string.Format(culture, "{0:F2} {1}", dTB, StringLoader.LoadString("idsUnit_TB"));
            }

            var fsPB = fsTB / 1024;
            double dPB = dTB / 1024.0;
            if (displayUnit == DisplayUnit.PB || (displayUnit == DisplayUnit.Auto && 0 < fsPB && fsPB < 1024))
            {
                return string.Format(culture, "{0:F2} {1}", dPB, StringLoader.LoadString("idsUnit_PB"));
            }

            // Reached only in Auto mode at 1024 PB or more, and prints the raw byte count without
            // a unit.
            return string.Format(culture, "{0}", fileSize);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {            
            throw new NotImplementedException();
        }

        public static string Parse(object value)
        {                        
            return (string)new FileSizeToStringConverter().Convert(value, null, null, CultureInfo.CurrentCulture);
        }
    }
}
