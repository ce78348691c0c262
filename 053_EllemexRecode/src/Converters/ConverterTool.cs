/*
 * Converts between long values counted in thousandths and one-decimal display strings.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace Ellemex.Recode.Converters 
{
    public class ConverterTool 
    {
        public static string Format(long longVal, CultureInfo culture)
        {
            // 128000 becomes "128.0", formatted with the current culture.
            string strVal = string.Format("{0:0.0}", longVal / 1000.0);                        
            return strVal;
        }

        public static long Format(String strVal, CultureInfo culture)
        {
            // strVal must not be null; an empty string maps to 0.
            if (strVal.Length == 0)
            {
                return 0;
            }

            // All characters except digits and the decimal separator are removed, so "128.0" stays
            // 128.0, and times 1000 gives 128000.
            string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            strVal = Regex.Replace(strVal, @"[^\d" + Regex.Escape(sep) + "]", "");
           

            try
            {
                // Input that is left empty, or that has more than one separator after stripping,
                // fails to parse and yields 0 below.
                decimal result = decimal.Parse(strVal, NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture);

                return (long)(result * 1000);
            }
            catch (FormatException) 
            { 
            }

            return 0;
        }
    }
}
