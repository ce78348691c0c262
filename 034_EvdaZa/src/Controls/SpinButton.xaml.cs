/*
 * Code-behind for a spin button that keeps a double SpinValue inside [Minimum, Maximum] and steps
 * it by Interval. SpinValue is coerced by ConstrainValueToRange, and any change to Minimum or
 * Maximum re-runs that coercion so the value follows a narrowed range. The increase and decrease
 * handlers, also reached through the Up and Down keys, focus the inner SpinControl and then step
 * and clamp the value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EvdaZa.Controls
{
    /// <summary>
    /// Interaction logic for SpinButton.xaml
    /// </summary>
    public partial class SpinButton
    {
        /// <summary>
        /// The coerce callback clamps every value assigned to SpinValue.
        /// </summary>
        public static readonly DependencyProperty SpinValueProperty = DependencyProperty.Register("SpinValue", typeof(double), typeof(SpinButton), new FrameworkPropertyMetadata(null, new CoerceValueCallback(ConstrainValueToRange)));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(SpinButton), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnRangeChanged)));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(SpinButton), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnRangeChanged)));
        public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register("Interval", typeof(double), typeof(SpinButton));

        /// <summary>
        /// Re-coerces SpinValue whenever either bound changes. With value 8 and Maximum lowered to
        /// 5, SpinValue becomes 5.
        /// </summary>
        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(SpinValueProperty);
        }

        public SpinButton():
            base()
        {
            this.InitializeComponent();
        }

        public double SpinValue
        {
            get { return (double)GetValue(SpinValueProperty); }
            set { SetValue(SpinValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double Interval
        {
            get { return (double)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }

        /// <summary>
        /// Checks Minimum first, then Maximum. With range 0 to 10, a value of -3 gives 0, 12 gives
        /// 10, and 7 stays 7. The result is returned boxed because the method also serves as the
        /// coerce callback.
        /// </summary>
        internal static object ConstrainValueToRange(DependencyObject d, Object value)
        {
            double val = (double)value;
            SpinButton control = (SpinButton)d;

            if (val < control.Minimum)
                return control.Minimum;

            if (val > control.Maximum)
                return control.Maximum;

            return val;
        }

        private void ValueIncreaseClicked(Object sender, RoutedEventArgs e)
        {
            SetControlFocused();

            // Stepping past a bound stops at the bound: value 9.5 with Interval 1 and Maximum 10
            // gives 10.
            SpinValue = (double)ConstrainValueToRange(this, SpinValue + Interval);
        }

        private void ValueDecreaseClicked(Object sender, RoutedEventArgs e)
        {
            SetControlFocused();

            SpinValue = (double)ConstrainValueToRange(this, SpinValue - Interval);
        }

        /// <summary>
        /// Up and Down arrows reuse the click handlers, which ignore their null arguments. The keys
        /// are marked handled so later handlers on the route skip them.
        /// </summary>
        private void Control_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                ValueIncreaseClicked(null, null);
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                ValueDecreaseClicked(null, null);
                e.Handled = true;
            }
        }

        private void Control_MouseDown(Object sender, MouseButtonEventArgs e)
        {
            SetControlFocused();
        }

        /// <summary>
        /// Focuses the named SpinControl part only when it exists and is not focused yet.
        /// </summary>
        private void SetControlFocused()
        {
            if (SpinControl != null && !SpinControl.IsFocused)
                SpinControl.Focus();
        }
    }
}
