namespace Elnolin.Plugins.DiscCopy.ViewModels
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;

    using Ellemex.Framework.Burn.ViewModel;

    /// <summary>
    /// Works out the width of the advertising column from three bound values: total width, maximum
    /// width and an on/off flag, in that order.
    /// </summary>
    public class AdvertiseAdvancedCopyFeaturesWidthConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding"/> produces.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// </returns>
        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            // With no values at all the column is collapsed to zero width.
            if (values == null)
            {
                return new GridLength(0.0);
            }

            // The values need to be a double, a double and a bool at indexes 0 to 2; any other
            // type collapses the column to zero width.
            var totalWidth = values[0] as double?;
            var maxWidth = values[1] as double?;
            var activate = values[2] as bool?;
            if (totalWidth == null || maxWidth == null || activate == null)
            {
                return new GridLength(0.0);
            }
            // When active, the column takes half the total width, capped at the maximum. Total 800
            // and max 300 give min(300, 400) = 300; total 500 gives 250.
            return new GridLength(activate.Value ? Math.Min(maxWidth.Value, totalWidth.Value * 0.5) : 0.0);
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            // Only the forward direction is supported; a two-way binding would throw here.
            throw new NotImplementedException();
        }
    }
}
