/*
 * Attached properties that keep a formatted string on any dependency object. Whenever Format or
 * FormatTarget changes, String.Format runs with the current culture, using FormatTarget as the
 * single argument {0}, and the result goes to FormattedText. For example, Format "Size: {0}" and
 * target "12" give "Size: 12". FormattedText has no change callback, so writing it does not start
 * the formatter again.
 */
using System;
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Helper
{
    public static class DynamicFormatter
    {
        public static readonly DependencyProperty FormatProperty = DependencyProperty.RegisterAttached("Format", typeof(string), typeof(DynamicFormatter), new PropertyMetadata(FormatParametersChanged));
        public static readonly DependencyProperty FormatTargetProperty = DependencyProperty.RegisterAttached("FormatTarget", typeof(string), typeof(DynamicFormatter), new PropertyMetadata(FormatParametersChanged));
        public static readonly DependencyProperty FormattedTextProperty = DependencyProperty.RegisterAttached("FormattedText", typeof(string), typeof(DynamicFormatter));

        public static string GetFormat(DependencyObject obj)
        {
            return (string)obj.GetValue(FormatProperty);
        }

        public static void SetFormat(DependencyObject obj, string value)
        {
            obj.SetValue(FormatProperty, value);
        }

        public static string GetFormatTarget(DependencyObject obj)
        {
            return (string)obj.GetValue(FormatTargetProperty);
        }

        public static void SetFormatTarget(DependencyObject obj, string value)
        {
            obj.SetValue(FormatTargetProperty, value);
        }

        public static string GetFormattedText(DependencyObject obj)
        {
            return (string)obj.GetValue(FormattedTextProperty);
        }

        public static void SetFormattedText(DependencyObject obj, string value)
        {
            obj.SetValue(FormattedTextProperty, value);
        }

        /// <summary>
        /// Both registered properties share this callback, so it reads both current values instead
        /// of using args, and it rebuilds the text from scratch on every change.
        /// </summary>
        private static void FormatParametersChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            string format = GetFormat(d);
            string target = GetFormatTarget(d);

            string formatted = "";
            // A null format gives an empty string. An invalid format, such as "{1}" when only one
            // argument is passed, throws FormatException and also gives an empty string, so no
            // exception leaves the property callback.
            if (format != null) try
                {
                    formatted = String.Format(System.Globalization.CultureInfo.CurrentCulture, format, target);
                }
                catch (FormatException)
                {
                    formatted = "";
                }

            SetFormattedText(d, formatted);
        }
    }
}
