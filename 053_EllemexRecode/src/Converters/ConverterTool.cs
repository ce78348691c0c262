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
            // Divides by 1000 and keeps one decimal, e.g. 128000 gives "128.0".
            string strVal = string.Format("{0:0.0}", longVal / 1000.0);                        
            return strVal;
        }

        public static long Format(String strVal, CultureInfo culture)
        {
            if (strVal.Length == 0)
            {
                return 0;
            }

            // All non-digits are removed, decimal point included, so "128.0" becomes 1280, and
            // times 100 gives 128000.
            strVal = Regex.Replace(strVal, @"[^\d]", "");
           

            try
            {
                long result = long.Parse(strVal);

                // A digit string too long for long throws OverflowException, which is not caught
                // here.
                return result * 100;
            }
            catch (FormatException) 
            { 
            }

            return 0;
        }
    }
}
