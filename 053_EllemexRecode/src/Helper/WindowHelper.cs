/*
 * Declares an attached bool property, AllowsTransparencyOnXP, with the standard static Get/Set
 * accessor pair; both accessors reject a null target with ArgumentNullException and otherwise only
 * read or store the value.
 */
namespace Ellemex.Recode.Helper
{
    using Microsoft.Win32;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Interop;

    public static class WindowHelper
    {
        public static readonly DependencyProperty AllowsTransparencyOnXPProperty = DependencyProperty.RegisterAttached("AllowsTransparencyOnXP", typeof(bool), typeof(WindowHelper));

        public static bool GetAllowsTransparencyOnXP(DependencyObject target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            // Unset targets give false, the default for bool, since the registration supplies no
            // metadata with another default.
            return (bool) target.GetValue(AllowsTransparencyOnXPProperty);
        }

        public static void SetAllowsTransparencyOnXP(DependencyObject target, bool value)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            target.SetValue(AllowsTransparencyOnXPProperty, value);
        }
    }
}
