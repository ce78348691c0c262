/*
 * Converts a TimeSpan to its total seconds as a double and back, so 1 min 30.5 s maps to 90.5 in
 * both directions.
 */
using System;
using System.Windows.Data;

namespace Ellemex.Recode.Converters
{
	[ValueConversion(typeof(TimeSpan), typeof(double))]
	public class TimeSpanToSecondsConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The unboxing cast throws on null or any type other than TimeSpan.
			return ((TimeSpan)value).TotalSeconds;
		}


		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Value must be a boxed double; an int or a string throws here.
			return TimeSpan.FromSeconds((double)value);
		}
	}
}
