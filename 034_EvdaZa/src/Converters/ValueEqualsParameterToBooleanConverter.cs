using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace EvdaZa.Converters
{
	/// <summary>
	/// Gives true when the bound value equals the converter parameter. A parameter of another
	/// type, such as the string that XAML passes, is first converted to the value's type, so
	/// the value 3 equals the parameter "3".
	/// </summary>
	public class ValueEqualsParameterToBooleanConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null || parameter == null)
				return value == parameter;

			if (value.Equals(parameter))
				return true;

			var converter = TypeDescriptor.GetConverter(value.GetType());
			if (converter.CanConvertFrom(parameter.GetType()))
			{
				try
				{
					return value.Equals(converter.ConvertFrom(null, culture, parameter));
				}
				catch (Exception ex)
				{
					// A parameter that is no valid value of this type equals nothing.
					if (ex is FormatException || ex is NotSupportedException || ex.InnerException is FormatException)
						return false;
					throw;
				}
			}
			return false;
		}

		/// <summary>
		/// true gives the parameter back; false gives no value, so the source keeps its value.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value as bool? == true ? parameter : Binding.DoNothing;
		}
	}
}
