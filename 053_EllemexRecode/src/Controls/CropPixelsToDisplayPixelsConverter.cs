/*
 * Scales a crop rectangle from source-resolution pixels into display pixels so it can be used as a
 * margin. The values are display width, display height, source Resolution and a CropRectD, in that
 * order. Each edge is multiplied by the ratio of its own axis, and negative results are clamped to
 * zero. Wrong types, zero sizes or any exception give a zero Thickness.
 */
namespace Ellemex.Recode.Controls
{
    using System;
    using System.Globalization;
    using Ellemex.Recode.CommonContracts;
    using System.Windows.Data;
    using System.Windows;
    using Ellemex.Recode.Helper;

    using Ellemex.Recode.ViewModels;
        
    /// <summary>
    /// Zum Ausrichten der Abschneiderahmen nach Rectangle und Seitenverhältnis 
    /// </summary>
    public class CropPixelsToDisplayPixelsConverter : IMultiValueConverter
    {
        #region [Methods]

        #region [IMultiValueConverter Members]

        public object Convert( object[] values,  Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values[0] is Double && values[1] is Double && values[2] is Resolution && values[3] is CropRectD)
                {
                    // Width and height come from indexes 0 and 1 respectively, so the binding
                    // order matters.
                    double parentHeight = (double)values[1];
                    double parentWidth = (double)values[0];
                    Resolution resolution = (Resolution)values[2];
                    CropRectD rect = (CropRectD)values[3];

                    if (parentHeight != 0.0d && parentWidth != 0.0d && resolution != null && rect != null)
                    {
                        // Example: a 960x540 display with a 1920x1080 source gives 0.5 on both
                        // axes, so a crop Left of 100 becomes a margin of 50.
                        double yRatio = parentHeight / resolution.Vertical;
                        double xRatio = parentWidth / resolution.Horizontal;

                        // Thickness takes left, top, right and bottom in that order, so horizontal
                        // edges use xRatio and vertical edges use yRatio.
                        return new Thickness(
                            Math.Max(0.0d, rect.Left * xRatio),
                            Math.Max(0.0d, rect.Top * yRatio),
                            Math.Max(0.0d, rect.Right * xRatio),
                            Math.Max(0.0d, rect.Bottom * yRatio));
                    }
                }
            }
            catch { }

            return new Thickness(0.0d);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }


        #endregion
        #endregion
    }
}
