using System;
using System.Windows.Data;
using System.Globalization;

namespace MITETOR.Utils.Client.Converter
{
    [ValueConversion(typeof(String), typeof(Double))]
    public class NumericValueConverter : IValueConverter
    {
        /// <summary>
        /// A null value or parameter converts to 0, and the culture argument is not used.
        /// </summary>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Convert parameter to double.
            double parameterValue = System.Convert.ToDouble(parameter);

            // Convert value to double.
            double origValue = System.Convert.ToDouble(value);

            // Return value as double.
            return origValue + parameterValue;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
