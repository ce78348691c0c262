/*
 * Swaps the Style shown on a button (the ButtonIcon attached property) according to its state,
 * choosing among default, hover, disabled and checked styles. Setting a state style on a
 * ButtonBase runs a change callback that subscribes or unsubscribes the button's own events: hover
 * wires MouseEnter and MouseLeave, disabled wires IsEnabledChanged, checked wires Checked and
 * Unchecked on a ToggleButton. Those events, and the default and disabled callbacks themselves,
 * funnel into one resolver that applies the priority disabled, then checked, then default. Hover
 * is handled apart, only on mouse entry and exit, so the resolver never picks the hover style.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Ellemex.Recode.Helper
{
    public static class ButtonHelperVector
    {
        #region Attached properties

        /// <summary>
        /// The style currently shown; the other properties only choose what gets written here, and
        /// bindings read it. Not inherited and null by default, and nothing is written to it until
        /// one of the state properties changes on a ButtonBase.
        /// </summary>
        public static readonly DependencyProperty ButtonIconProperty =
            DependencyProperty.RegisterAttached("ButtonIcon", typeof(Style), typeof(ButtonHelperVector), new UIPropertyMetadata(null));

        public static Style GetButtonIcon(DependencyObject obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            return (Style)obj.GetValue(ButtonIconProperty);
        }
        public static void SetButtonIcon(DependencyObject obj, Style value)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            obj.SetValue(ButtonIconProperty, value);
        }

        #endregion Attached properties


        #region Attached properties
        /// <summary>
        /// Fallback style used whenever no disabled or checked style applies; changing it
        /// immediately recomputes the shown icon.
        /// </summary>
        public static readonly DependencyProperty ButtonIconDefaultProperty =
            DependencyProperty.RegisterAttached("ButtonIconDefault", typeof(Style), typeof(ButtonHelperVector), new UIPropertyMetadata(null, ButtonIconDefaultChanged));

        public static Style GetButtonIconDefault(DependencyObject obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            return (Style)obj.GetValue(ButtonIconDefaultProperty);
        }
        public static void SetButtonIconDefault(DependencyObject obj, Style value)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            obj.SetValue(ButtonIconDefaultProperty, value);
        }

        /// <summary>
        /// Non-button targets are ignored; the change args are passed on only to satisfy the
        /// signature, since the resolver never reads them.
        /// </summary>
        private static void ButtonIconDefaultChanged(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs args)
        {
            ButtonBase button = obj as ButtonBase;
            if (button == null)
                return;

            // Show default now.
            button_StateChanged(obj, args);
        }

        #endregion Attached properties

        #region Attached properties
        public static readonly DependencyProperty ButtonIconHoverProperty =
            DependencyProperty.RegisterAttached("ButtonIconHover", typeof(Style), typeof(ButtonHelperVector), new UIPropertyMetadata(null, ButtonIconHoverChanged));

        public static Style GetButtonIconHover(DependencyObject obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            return (Style)obj.GetValue(ButtonIconHoverProperty);
        }
        public static void SetButtonIconHover(DependencyObject obj, Style value)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            obj.SetValue(ButtonIconHoverProperty, value);
        }

        /// <summary>
        /// Setting a hover style to null unsubscribes the mouse handlers; any non-null value
        /// subscribes them, so a button without a hover style never reacts to the mouse here.
        /// </summary>
        private static void ButtonIconHoverChanged(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs args)
        {
            ButtonBase button = obj as ButtonBase;
            if (button == null)
                return;

            // Wire-up / un-wire the event handlers here.
            if (args.NewValue == null)
            {
                button.MouseEnter -= new System.Windows.Input.MouseEventHandler(button_MouseEnter);
                button.MouseLeave -= new System.Windows.Input.MouseEventHandler(button_MouseLeave);
            }
            else
            {
                button.MouseEnter += new System.Windows.Input.MouseEventHandler(button_MouseEnter);
                button.MouseLeave += new System.Windows.Input.MouseEventHandler(button_MouseLeave);
            }
        }

        /// <summary>
        /// Hover wins only while the button is enabled and a hover style exists; otherwise the icon
        /// shown before entry stays.
        /// </summary>
        private static void button_MouseEnter(object sender, RoutedEventArgs args)
        {
            ButtonBase button = sender as ButtonBase;

            // Set to hover.
            if (button.IsEnabled)
            {
                Style iconHover = ButtonHelperVector.GetButtonIconHover(button);
                if (iconHover != null)
                {
                    ButtonHelperVector.SetButtonIcon(button, iconHover);
                }
            }
        }

        /// <summary>
        /// A checked toggle button shows its checked icon when one is set; otherwise the
        /// default icon is shown.
        /// </summary>
        private static void button_MouseLeave(object sender, RoutedEventArgs args)
        {
            ButtonBase button = sender as ButtonBase;

            // Set state according to when mouse moved over here.
            Style state = null;
            // Unlike the resolver, a disabled button with no disabled style gets a null state
            // here, so the icon is left as it was instead of falling back to the default.
            if (!button.IsEnabled)
            {
                // Show disabled.
                state = ButtonHelperVector.GetButtonIconDisabled(button);
            }
            else
            {
                // Show checked or default now.
                ToggleButton toggleButton = button as ToggleButton;
                if (toggleButton != null && toggleButton.IsChecked == true)
                    state = ButtonHelperVector.GetButtonIconChecked(button);
                // Example: a checked toggle with no checked style falls back to the default style.
                if (state == null)
                    state = ButtonHelperVector.GetButtonIconDefault(button);
            }

            // Set button icon.
            if (state != null)
            {
                ButtonHelperVector.SetButtonIcon(button, state);
            }
        }

        #endregion Attached properties


        #region Attached properties

        public static readonly DependencyProperty ButtonIconDisabledProperty =
            DependencyProperty.RegisterAttached("ButtonIconDisabled", typeof(Style), typeof(ButtonHelperVector), new UIPropertyMetadata(null, ButtonIconDisabledChanged));

        public static Style GetButtonIconDisabled(DependencyObject obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            return (Style)obj.GetValue(ButtonIconDisabledProperty);
        }
        public static void SetButtonIconDisabled(DependencyObject obj, Style value)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            obj.SetValue(ButtonIconDisabledProperty, value);
        }

        /// <summary>
        /// Only buttons with a disabled style listen to IsEnabledChanged, so without one, enabling
        /// or disabling does not recompute the icon through this class. The resolver is then run at
        /// once so the new style shows without waiting for an event.
        /// </summary>
        private static void ButtonIconDisabledChanged(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs args)
        {
            ButtonBase button = obj as ButtonBase;
            if (button == null)
                return;

            // Wire-up / un-wire the event handlers here.
            if (args.NewValue == null)
            {
                button.IsEnabledChanged -= new System.Windows.DependencyPropertyChangedEventHandler(button_StateChanged);
            }
            else
            {
                button.IsEnabledChanged += new System.Windows.DependencyPropertyChangedEventHandler(button_StateChanged);
            }

            // Show state.
            button_StateChanged(obj, args);
        }

        #endregion Attached properties


        #region Attached properties

        /// <summary>
        /// The style shown while a toggle button is checked.
        /// </summary>
        public static readonly DependencyProperty ButtonIconCheckedProperty =
            DependencyProperty.RegisterAttached("ButtonIconChecked", typeof(Style), typeof(ButtonHelperVector), new UIPropertyMetadata(null, ButtonIconCheckedChanged));

        public static Style GetButtonIconChecked(DependencyObject obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            return obj.GetValue(ButtonIconCheckedProperty) as Style;
        }
        public static void SetButtonIconChecked(DependencyObject obj, Style value)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            obj.SetValue(ButtonIconCheckedProperty, value);
        }

        /// <summary>
        /// Only ToggleButton targets are handled, since plain buttons have no checked state; both
        /// Checked and Unchecked route to the same handler because the resolver reads IsChecked
        /// itself.
        /// </summary>
        private static void ButtonIconCheckedChanged(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs args)
        {
            System.Windows.Controls.Primitives.ToggleButton button = obj as System.Windows.Controls.Primitives.ToggleButton;
            if (button == null)
                return;

            // Wire-up / un-wire the event handlers here.
            if (args.NewValue == null)
            {
                button.Checked -= new System.Windows.RoutedEventHandler(button_Checked);
                button.Unchecked -= new System.Windows.RoutedEventHandler(button_Checked);
            }
            else
            {
                button.Checked += new System.Windows.RoutedEventHandler(button_Checked);
                button.Unchecked += new System.Windows.RoutedEventHandler(button_Checked);
            }

            // Show state.
            button_Checked(obj, null);
        }

        /// <summary>
        /// Adapts the routed event signature to the resolver by passing an empty args object, which
        /// the resolver ignores; it is also called directly with a null args after the checked
        /// style changes.
        /// </summary>
        private static void button_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            ButtonHelperVector.button_StateChanged(sender, new System.Windows.DependencyPropertyChangedEventArgs());
        }

        #endregion Attached properties

        #region State change

        /// <summary>
        /// Resolves the icon from current state: disabled first, then checked (only for an enabled
        /// ToggleButton with IsChecked true), otherwise default. Example: a checked toggle that is
        /// disabled and has no disabled style gets the default style, not the checked one, because
        /// the checked branch is skipped whenever the button is disabled. The default may be null,
        /// which clears the icon.
        /// </summary>
        private static void button_StateChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ButtonBase button = sender as ButtonBase;
            System.Windows.Controls.Primitives.ToggleButton toggleButton = sender as System.Windows.Controls.Primitives.ToggleButton;

            // Set state according.
            if (!button.IsEnabled)
            {
                // Show disabled.
                Style state = ButtonHelperVector.GetButtonIconDisabled(button);
                // A missing disabled style falls through to the default assignment rather than
                // leaving a stale icon.
                if (state != null)
                {
                    ButtonHelperVector.SetButtonIcon(button, state);
                    return; // done here, skip default handling
                }
                // else show default as some styles do not support disabled state
            }
            else if (toggleButton != null)
            {
                if ((toggleButton.IsChecked == true))
                {
                    // Is checked.
                    Style state = ButtonHelperVector.GetButtonIconChecked(button);
                    // Without a checked style the checked button also ends on the default style.
                    if (state != null)
                    {
                        ButtonHelperVector.SetButtonIcon(button, state);
                        return; // done here, skip default handling
                    }
                }
            }

            // Show default.
            ButtonHelperVector.SetButtonIcon(button, ButtonHelperVector.GetButtonIconDefault(button));
        }

        #endregion State change
    }
}
