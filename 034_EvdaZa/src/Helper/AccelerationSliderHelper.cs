/*
 * Declares the attached bool IsCenterMarkerVisible, which defaults to true and inherits. A value
 * set on one element therefore applies to its descendants unless they set their own. The static
 * getter and setter follow the attached-property pattern and reject a null target.
 */
using System;
using System.Windows;

namespace EvdaZa.Helper
{
    public static class AccelerationSliderHelper
    {
        public static readonly DependencyProperty IsCenterMarkerVisibleProperty =
            DependencyProperty.RegisterAttached("IsCenterMarkerVisible", typeof(bool),
            typeof(AccelerationSliderHelper), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));

        public static bool GetIsCenterMarkerVisible(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (bool)obj.GetValue(IsCenterMarkerVisibleProperty);
        }

        public static void SetIsCenterMarkerVisible(DependencyObject obj, bool value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(IsCenterMarkerVisibleProperty, value);
        }

    }
}
