/*
 * Attached property that makes an element's width follow its height. Setting AspectRatio hooks the
 * element's SizeChanged event, and each later height change sets Width to ActualHeight times the
 * ratio.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Elnolin.Plugins.FaceRecognition.Helpers
{
    public static class KeepAspectRatioHelper
    {
        public static readonly DependencyProperty AspectRatioProperty = DependencyProperty.RegisterAttached(
            "AspectRatio", typeof(double), typeof(KeepAspectRatioHelper),
            new FrameworkPropertyMetadata(AspectRatio_Changed));

        public static double GetAspectRatio(DependencyObject target)
        {
            if (target == null)
                throw new ArgumentNullException("target");

            return (double)target.GetValue(AspectRatioProperty);
        }

        public static void SetAspectRatio(DependencyObject target, double value)
        {
            if (target == null)
                throw new ArgumentNullException("target");

            target.SetValue(AspectRatioProperty, value);
        }

        /// <summary>
        /// Runs on every value change, but only FrameworkElement targets get the size handler.
        /// </summary>
        private static void AspectRatio_Changed(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var listBoxItem = source as FrameworkElement;

            if (listBoxItem != null)
            {
                // Removing before adding keeps exactly one subscription when the ratio is set
                // several times on the same element.
                listBoxItem.SizeChanged -= Element_SizeChanged;
                listBoxItem.SizeChanged += Element_SizeChanged;
            }
        }

        private static void Element_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only height changes count, so the handler's own Width assignment (a width-only
            // change) does not trigger another resize.
            if (e == null || !e.HeightChanged)
            {
                return;
            }

            var listBoxItem = sender as FrameworkElement;
            if (listBoxItem != null)
            {
                double ratio = GetAspectRatio(listBoxItem);
                // The default for an unset double is 0, so elements without a positive ratio keep
                // their width; the handler stays attached but does nothing. Example: ActualHeight
                // 80 with ratio 1.5 gives Width 120.
                if (ratio > 0.0)
                {
                    listBoxItem.Width = listBoxItem.ActualHeight * ratio;
                }
            }
        }
    }
}
