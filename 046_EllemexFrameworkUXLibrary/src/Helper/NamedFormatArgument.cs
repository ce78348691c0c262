using System;
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Helper
{
    /// <summary>
    /// One named argument of a <see cref="NamedFormatHelper"/>: fills the [Key] tag with Value.
    /// </summary>
    public class NamedFormatArgument : InvisibleHelperElement
    {
        public string Key
        {
            get { return (string)GetValue(KeyProperty); }
            set { SetValue(KeyProperty, value); }
        }
        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty KeyProperty = DependencyProperty.Register("Key",
            typeof(string), typeof(NamedFormatArgument), new PropertyMetadata(OnChanged));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
            typeof(string), typeof(NamedFormatArgument), new PropertyMetadata(OnChanged));

        /// <summary>
        /// Raised when Key or Value changes, so the owning helper formats again.
        /// </summary>
        internal event EventHandler Changed;

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var handler = ((NamedFormatArgument)d).Changed;
            if (handler != null)
            {
                handler(d, EventArgs.Empty);
            }
        }
    }
}
