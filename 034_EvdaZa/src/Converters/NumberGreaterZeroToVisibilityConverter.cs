namespace EvdaZa.Converters {
	using System;
	using System.Diagnostics;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;

	/// <summary>
	///     Converts numbers and gives visibility.
	/// </summary>
	public class NumberGreaterZeroToVisibilityConverter : IValueConverter
	{
		#region Implementation of IValueConverter

		/// <summary>
		///     Converts a value.
		/// </summary>
		/// <returns>
		///     A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		public object Convert(
							  object value,
							  Type targetType,
							  object parameter,
							  CultureInfo culture) {
			try {
				if (
						System.Convert.ToInt64(value, culture) > 0) {
					return Visibility.Visible;
				}
			} catch (InvalidCastException ex) {
				Trace.TraceInformation(ex.ToString());
			} catch (OverflowException) {
			}

			return Visibility.Collapsed;
		}

		/// <summary>
		///     Converts a value.
		/// </summary>
		/// <returns>
		///     A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		public object ConvertBack(
								  object value,
								  Type targetType,
								  object parameter,
								  CultureInfo culture) {
			throw new NotSupportedException();
		}

		#endregion
	}
}
