/*
 * A binding converter that shortens the text form of a value to the length given by the parameter,
 * replacing the cut tail with an ellipsis; converting back throws.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace MITETOR.Utils.Client.Converter
{
    [ValueConversion(typeof(String), typeof(String))]
    public class StringLengthConverter : IValueConverter
    {
        /// <summary>
        /// A null value converts to an empty string; a parameter of 3 or less leaves every string
        /// unchanged.
        /// </summary>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Convert parameter to int.
            int parameterValue = System.Convert.ToInt32(parameter);

            // Convert value to string.
            string origValue = System.Convert.ToString(value);

            // Return value as string clipped to the specified length.
            if (parameterValue <= 3 || origValue.Length <= parameterValue)
            {
                return origValue;
            }
            else
            {
                // Example: parameter 10 and a 22-character string keep the first 7 characters and
                // append "...", giving exactly 10 characters.
                return String.Format("{0}...", origValue.Substring(0, parameterValue - 3));
            }
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
