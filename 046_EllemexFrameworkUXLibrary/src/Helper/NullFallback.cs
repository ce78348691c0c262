/*
 * Picks Source when it is not null, or else Fallback, and publishes the choice in Value. Both
 * inputs share UpdateValue as their change callback, so Value is recomputed only when one of them
 * changes.
 */
namespace Ellemex.Framework.UXLibrary.Helper
{
    using System.Windows;

    public class NullFallback : InvisibleHelperElement
    {
        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
        public string Fallback
        {
            get { return (string)GetValue(FallbackProperty); }
            set { SetValue(FallbackProperty, value); }
        }
        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source",
            typeof(string), typeof(NullFallback), new PropertyMetadata(UpdateValue));
        public static readonly DependencyProperty FallbackProperty = DependencyProperty.Register("Fallback",
                typeof(string), typeof(NullFallback), new PropertyMetadata(UpdateValue));
        /// <summary>
        /// Has no callback because it is an output. A direct write is replaced on the next Source
        /// or Fallback change, and until a change it stays null.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
            typeof(string), typeof(NullFallback));
        private static void UpdateValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var Me = (NullFallback)d;
            // An empty string is not null, so an empty Source still wins over Fallback.
            Me.Value = Me.Source ?? Me.Fallback;
        }
    }
}
