namespace EvdaZa.Converters {
	using System;
	using System.Diagnostics;
	using System.Windows.Data;
	using System.Globalization;

	/// <summary>
	///     Converts numeric values to boolean values by checking if the values is a value within a configured range of values.
	///     It handles by default double values and nullable double values.
	/// </summary>
	public class ValueInRangeToBooleanConverter : IValueConverter {
		private const double lowerBoundDefault = int.MinValue;

		private const double upperBoundDefault = int.MaxValue;

		/// <summary>Initializes a new instance of <see cref="ValueInRangeToBooleanConverter" />.</summary>
		public ValueInRangeToBooleanConverter() {
			// The lower bound defaults to 0, not to lowerBoundDefault, so the default range is 0
			// to int.MaxValue.
			this.LowerBound = 0;
			this.UpperBound = upperBoundDefault;
		}

		/// <summary>Gets or sets the lower bound of the range.</summary>
		/// <value>The lower bound.</value>
		public double LowerBound { get; set; }

		/// <summary>Gets or sets the upper bound of the range.</summary>
		/// <value>The upper bound.</value>
		public double UpperBound { get; set; }

		/// <summary>
		///     Converts a value.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns><see langword="true" /> if value is in range, <see langword="false" /> otherwise.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if (value == null) {
				return false;
			}

			if (value is double doubleValue) {
				// Both bounds are inclusive. NaN compares false and gives false. Non-double values
				// such as an int fall through to false.
				return doubleValue >= this.LowerBound && doubleValue <= this.UpperBound;
			}

			if (value is double?) {
				var nullableDoubleValue = (double?)value;
				return (nullableDoubleValue >= this.LowerBound)
						 && (nullableDoubleValue <= this.UpperBound);
			}

			return false;
		}

		/// <summary>
		///     Converts a value back.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns><see langword="true" /> if value is left or right of range, <see langword="false" /> otherwise.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			// A range with both bounds at their defaults leaves no value to return for false.
			Trace.Assert(this.LowerBound != lowerBoundDefault || this.UpperBound != upperBoundDefault);

			// true gives LowerBound. false gives a value just outside the range: for bounds 0..10
			// that is -1; with LowerBound at int.MinValue it is UpperBound + 1.
			return value as bool? is true
					? (object)this.LowerBound
					: (this.LowerBound != lowerBoundDefault)
						? this.LowerBound - 1
						: (object)(this.UpperBound + 1);
		}
	}
}
