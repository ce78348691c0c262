/*
 * WPF binding converter that adds a numeric converter parameter to the bound value and subtracts
 * it again when converting back. Both numbers are read with the invariant culture.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace EvdaZa.Converters
{
	public class AddConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			try
			{
				// A missing value or parameter yields the int 0, not a double.
				if (value == null || parameter == null)
				{
					return 0;
				}

				// With value 10 and parameter "2.5", the result is the double 12.5. The invariant
				// culture means "2.5" uses a dot whatever the UI culture is.
				return System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture) + System.Convert.ToDouble(parameter, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (InvalidCastException)
			{
				return 0;
			}
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null || parameter == null)
                {
                    return 0;
                }

                // This reverses Convert, so 12.5 with parameter "2.5" gives back 10.
                return System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture) - System.Convert.ToDouble(parameter, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException)
            {
                return 0;
            }
        }

        #endregion
    }
}
