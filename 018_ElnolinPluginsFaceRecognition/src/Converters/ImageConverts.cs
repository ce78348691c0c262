/*
 * Two WPF value converters used to size face thumbnails. ZoomSizeToSizeConverter turns a zoom
 * value, plus an optional fixed size from the parameter, into a width and height using the factors
 * on FacesBrowsingViewModel, and it switches to an unbounded width while that view model is in
 * multi display mode. AddValueMultiplyConverter maps a value to (value + 28) × parameter and back.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Elnolin.Plugins.FaceRecognition.ViewModels;
using Elnolin.Sdk;

namespace Elnolin.Plugins.FaceRecognition.Converters
{
    public class ZoomSizeToSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double zoom = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            double fixedSize = 0.0;

            // A null parameter leaves fixedSize at 0, so the width comes from the zoom alone. A
            // string parameter such as "12.5" is parsed with the invariant culture.
            if (parameter != null)
            {
                // find fixed size in parameters
                fixedSize = System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
            }

            // Worked example: zoom 100 with parameter "20" scales 120 by ThumbnailSizeFactor. The
            // height is then taken from that width, so the aspect ratio does not depend on the
            // zoom.
            double width = (zoom + fixedSize) * FacesBrowsingViewModel.ThumbnailSizeFactor;
            double height = width * FacesBrowsingViewModel.ThumbnailHeightToWidthFactor;

			// The view model is resolved from the container on every conversion. If it is missing,
			// or not in Multi mode, the fixed width is returned.
			var vm = CompositionHelper.Default.Container.GetExportedValue<FacesBrowsingViewModel>();
			if (vm != null && vm.MediaItemDisplayMode == Sdk.ViewModels.MediaItemDisplayMode.Multi)
			{
				// The width is unbounded but the height still follows the zoom.
				return new System.Windows.Size(double.PositiveInfinity, height);
			}

            return new System.Windows.Size(width, height);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: binding back a size is rejected.
            throw new NotSupportedException();
        }
    }

    public class AddValueMultiplyConverter : IValueConverter
    {
        public static double AddValue { get; set; }

        /// <summary>
        /// Worked example: value 72 with parameter 0.5 gives (72 + 28) × 0.5 = 50. A null value or
        /// parameter gives an int 0, not a double.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null || parameter == null)
                {
                    return 0;
                }

                double v = System.Convert.ToDouble(value, CultureInfo.InvariantCulture) + 28.0;
                return v * System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
            }
            catch (System.InvalidCastException )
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

                // Example: value 256 and parameter 2 give 256 / 2 - 28 = 100.
                return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) / System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture) - 28.0;
            }
            catch (System.InvalidCastException )
            {
                return 0;
            }
        }
    }
}
