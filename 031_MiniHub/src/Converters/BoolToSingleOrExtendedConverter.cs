namespace MiniHub.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// Converter class that converts a bool value into a selection mode.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "This converter class is accessed by XAML only.")]
    internal class BoolToSingleOrExtendedConverter : IValueConverter
    {
        /// <summary>
        /// Converts a bool value to a selection mode.
        /// </summary>
        /// <param name="value">The (input) value to convert.</param>
        /// <param name="targetType">The desired target type (unused).</param>
        /// <param name="parameter">The (unused) converter parameter.</param>
        /// <param name="culture">The culture that is provided for the conversion (unused).</param>
        /// <returns><see cref="SelectionMode.Single"/> for true, otherwise <see cref="SelectionMode.Extended"/>.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null input yields null rather than a SelectionMode.
            if (value == null)
            {
                return null;
            }

            // A non-bool value throws InvalidCastException here. True gives Single. False gives
            // Extended, which allows multiple selection with Shift and Ctrl.
            bool singleSelection = (bool)value;
            return singleSelection ? SelectionMode.Single : SelectionMode.Extended;
        }

        /// <summary>
        /// Converting back is not supported.
        /// </summary>
        /// <param name="value">The (input) value to convert.</param>
        /// <param name="targetType">The desired target type.</param>
        /// <param name="parameter">The (unused) converter parameter.</param>
        /// <param name="culture">The culture that is provided for the conversion (unused).</param>
        /// <returns>Never returns.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only. A two-way binding through this converter throws on write-back.
            throw new NotSupportedException();
        }
    }
}
