/*
 * Turns a ToggleButton into a drop-down trigger for its own ContextMenu. Setting the PlacementMode
 * attached property subscribes the button's Checked, Unchecked and right-button preview events;
 * checking opens the menu at the chosen placement beside the button, and unchecking closes it.
 * When the menu closes by any route, its Closed handler unchecks the button on the dispatcher and
 * moves keyboard focus to the button if focus has nowhere valid to rest. Right clicks on the
 * button are swallowed so the menu opens only through the checked state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace Ellemex.Recode.Helper
{
    public static class ContextMenuButtonHelper
    {
        #region Attached properties

        /// <summary>
        /// Placement passed to the menu when it opens. The callback that wires the button only runs
        /// when the value changes, so setting it to the enum's default value (Absolute) leaves the
        /// button unwired.
        /// </summary>
        public static readonly DependencyProperty PlacementModeProperty =
            DependencyProperty.RegisterAttached("PlacementMode", typeof(PlacementMode), typeof(ContextMenuButtonHelper), new FrameworkPropertyMetadata(PlacementMode_Changed));

        public static PlacementMode GetPlacementMode(DependencyObject obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            return (PlacementMode)obj.GetValue(PlacementModeProperty);
        }
        public static void SetPlacementMode(DependencyObject obj, PlacementMode value)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            obj.SetValue(PlacementModeProperty, value);
        }

        #endregion Attached properties

        #region events

        /// <summary>
        /// Switching back to Press makes the next mouse-down reopen the menu at once. IsChecked is
        /// not true here, so the menu is closed.
        /// </summary>
        private static void button_Unchecked(object sender, RoutedEventArgs e)
        {
            ToggleButton button = sender as ToggleButton;
            if (button != null)
            {
                button.ClickMode = ClickMode.Press;
                button.ContextMenu.IsOpen = (button.IsChecked == true);
            }
        }

        /// <summary>
        /// While checked the button toggles on release instead of press. The menu is anchored to
        /// this button each time it opens, which is what lets the Closed handler find the button
        /// again through PlacementTarget.
        /// </summary>
        private static void button_Checked(object sender, RoutedEventArgs e)
        {
            ToggleButton button = sender as ToggleButton;
            if (button != null)
            {
                button.ClickMode = ClickMode.Release;
                button.ContextMenu.PlacementTarget = button;
                button.ContextMenu.Placement = GetPlacementMode(button);
                // Removing before adding keeps exactly one Closed subscription even though this
                // runs on every check.
                button.ContextMenu.Closed -= new RoutedEventHandler(ContextMenu_Closed);
                button.ContextMenu.Closed += new RoutedEventHandler(ContextMenu_Closed);
                button.ContextMenu.IsOpen = (button.IsChecked == true);
            }
        }

        /// <summary>
        /// Marking both right-button preview events handled stops the button's ContextMenu from
        /// opening on a right click.
        /// </summary>
        private static void button_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // No context menu for the button.
            e.Handled = true;
        }
        private static void button_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // No context menu for the button.
            e.Handled = true;
        }

        #endregion events

        #region helper methods

        private static void PlacementMode_Changed(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            ToggleButton button = source as ToggleButton;
            if (button != null)
            {
                button.ClickMode = ClickMode.Press;
                // Each handler is removed before it is added so changing PlacementMode more than
                // once does not stack duplicate subscriptions.
                button.Unchecked -= new RoutedEventHandler(button_Unchecked);
                button.Checked -= new RoutedEventHandler(button_Checked);
                button.PreviewMouseRightButtonDown -= new MouseButtonEventHandler(button_PreviewMouseRightButtonDown);
                button.PreviewMouseRightButtonUp -= new MouseButtonEventHandler(button_PreviewMouseRightButtonUp);
                button.Unchecked += new RoutedEventHandler(button_Unchecked);
                button.Checked += new RoutedEventHandler(button_Checked);
                button.PreviewMouseRightButtonDown += new MouseButtonEventHandler(button_PreviewMouseRightButtonDown);
                button.PreviewMouseRightButtonUp += new MouseButtonEventHandler(button_PreviewMouseRightButtonUp);
            }
        }

        #region focus helper

        public static class FocusHelper
        {
            /// <summary>
            /// True only when keyboard focus sits on a FrameworkElement that is loaded, visible and
            /// not the application's main window; anything else, including no focused element,
            /// counts as invalid.
            /// </summary>
            public static bool IsKeyboardFocusValid
            {
                get
                {
                    FrameworkElement elem = Keyboard.FocusedElement as FrameworkElement;
                    return elem != null
                        && elem != Application.Current.MainWindow
                        && elem.IsLoaded
                        && elem.IsVisible;
                }
            }
        }

        #endregion focus helper

        private static void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            ContextMenu contextMenu = sender as ContextMenu;
            if (contextMenu != null)
            {
                var button = contextMenu.PlacementTarget as ToggleButton;
                if (button != null)
                {
                    var d = button.Dispatcher;
                    // Queued on the dispatcher rather than run inline, so the uncheck happens
                    // after the Closed event finishes. Unchecking runs the Unchecked handler,
                    // which restores Press mode.
                    d.BeginInvoke((Action)(() =>
                    {
                        button.IsChecked = false;
                        if (!FocusHelper.IsKeyboardFocusValid)
                        {
                            // Focus button
                            button.Focus();
                        }
                    }));
                }
            }
        }

        #endregion helper methods
    }
}
