/*
 * Converts a bound string for a property given as the converter parameter. A string containing
 * "IDS_" becomes a dynamic resource reference keyed by the whole string on the element in
 * values[1]. Any other string passes through unchanged, and a non-string becomes null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Ellemex.Vision.CyvoTor
{
    public class LocalStringConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string srcString = values[0] as string;
            DependencyProperty targetProvider = parameter as DependencyProperty;
            FrameworkElement targetElement = values[1] as FrameworkElement;
            if (srcString != null && srcString.Contains("IDS_"))
            {
                targetElement.ClearValue(targetProvider);
                targetElement.SetResourceReference(targetProvider, srcString);
            }
            else
                return srcString;
            // Binding.DoNothing keeps the binding from writing over the resource reference just
            // set.
            return System.Windows.Data.Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("LocalStringConverter only support OneWay Binding");
        }
    }
}
