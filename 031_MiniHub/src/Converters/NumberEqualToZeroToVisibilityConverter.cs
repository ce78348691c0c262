/*
 * Maps a bound value to Visible when it converts to the 64-bit integer zero and to Collapsed
 * otherwise, for one-way XAML bindings; converting back is not supported.
 */
namespace MiniHub.Converters
{
    using System;
    using System.Globalization;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Data;

    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "This converter class is accessed by XAML only.")]
    class NumberEqualToZeroToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Convert.ToInt64 treats null as 0 and rounds fractions, so null or 0.4 shows the
                // element, while an out-of-range value like 1e30 overflows and falls through to
                // Collapsed.
                if (System.Convert.ToInt64(value, culture) == 0)
                    return Visibility.Visible;
            }
            catch (OverflowException)
            {
            }
            catch (InvalidCastException e)
            {
                Trace.TraceInformation(e.ToString());
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
