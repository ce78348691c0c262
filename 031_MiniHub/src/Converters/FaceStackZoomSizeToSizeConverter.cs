/*
 * Turns a bound numeric width into a Size for one-way XAML bindings. The width passes through
 * unchanged, and the height is the width scaled by FaceBrowsingView's width-to-height factor plus
 * a fixed extension.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Ellemex.Framework.Wpf;
using MiniHub.Views;

namespace MiniHub.Converters
{
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "This is used in the xaml")]
    class FaceStackZoomSizeToSizeConverter : IValueConverter
    {
        private const int HeightExtention = 10;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value converts to 0, which gives a Size of 0 by 10. A string is parsed with
            // invariant rules, and a non-numeric string throws.
            double realVal = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            double width = realVal;
            double height = width * FaceBrowsingView.FaceItemWidthToHeightFactor + HeightExtention;

            return new Size(width, height);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
