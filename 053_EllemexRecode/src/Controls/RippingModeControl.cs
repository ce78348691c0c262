/*
 * Shows one radio button per ripping mode in a horizontal row and keeps them in step with
 * SelectedRippingMode. Checking a button writes its mode into SelectedRippingMode. A change to
 * SelectedRippingMode, HasError or RadioButtonPaddingRight runs UpdateButtons, which resets the
 * check state, enabled state and right margin of every button. The _updating flag stops the
 * Checked handlers from writing back while UpdateButtons sets IsChecked.
 */
using System.Windows;
using System.Windows.Controls;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Helper;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// The choice of what of a disc is ripped (entire disc, main movie, custom), one radio button
    /// each; SelectedRippingMode follows the checked button both ways.
    /// </summary>
    public class RippingModeControl : UserControl
    {
        public static readonly DependencyProperty JobTypeProperty =
            DependencyProperty.Register("JobType", typeof(RecodeJobType), typeof(RippingModeControl));

        public static readonly DependencyProperty HasErrorProperty =
            DependencyProperty.Register("HasError", typeof(bool), typeof(RippingModeControl),
                                        new PropertyMetadata(false, (d, e) => ((RippingModeControl)d).UpdateButtons()));

        /// <summary>
        /// A binding written without a Mode still sends the checked mode back to its source. The
        /// default None matches no button, so none starts checked.
        /// </summary>
        public static readonly DependencyProperty SelectedRippingModeProperty =
            DependencyProperty.Register("SelectedRippingMode", typeof(RippingMode), typeof(RippingModeControl),
                                        new FrameworkPropertyMetadata(RippingMode.None, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                                      (d, e) => ((RippingModeControl)d).UpdateButtons()));

        public static readonly DependencyProperty RadioButtonPaddingRightProperty =
            DependencyProperty.Register("RadioButtonPaddingRight", typeof(double), typeof(RippingModeControl),
                                        new PropertyMetadata(0.0, (d, e) => ((RippingModeControl)d).UpdateButtons()));

        /// <summary>
        /// This order is the left-to-right order of the buttons and the index into _buttons.
        /// </summary>
        private static readonly RippingMode[] Modes = { RippingMode.EntireDisc, RippingMode.MainMovie, RippingMode.CustomMode };
        private readonly RadioButton[] _buttons = new RadioButton[Modes.Length];
        private bool _updating;

        public RippingModeControl()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            for (int i = 0; i < Modes.Length; i++)
            {
                // Kept in a per-iteration local, since a handler that read Modes[i] would see i at
                // its final value 3 when it runs.
                var mode = Modes[i];
                // This instance's hash code in GroupName keeps two such controls in one window
                // from sharing a group, unless their hash codes match.
                var button = new RadioButton { Content = mode.GetLocalizedDescription(), GroupName = "RippingMode" + GetHashCode() };
                button.Checked += (s, e) =>
                {
                    if (!_updating)
                    {
                        SelectedRippingMode = mode;
                    }
                };
                _buttons[i] = button;
                panel.Children.Add(button);
            }
            Content = panel;
            // Property-changed callbacks do not run for default values, so the initial checks,
            // enabled state and margins are set here.
            UpdateButtons();
        }

        public RecodeJobType JobType
        {
            get { return (RecodeJobType)GetValue(JobTypeProperty); }
            set { SetValue(JobTypeProperty, value); }
        }

        public bool HasError
        {
            get { return (bool)GetValue(HasErrorProperty); }
            set { SetValue(HasErrorProperty, value); }
        }

        public RippingMode SelectedRippingMode
        {
            get { return (RippingMode)GetValue(SelectedRippingModeProperty); }
            set { SetValue(SelectedRippingModeProperty, value); }
        }

        public double RadioButtonPaddingRight
        {
            get { return (double)GetValue(RadioButtonPaddingRightProperty); }
            set { SetValue(RadioButtonPaddingRightProperty, value); }
        }

        private void UpdateButtons()
        {
            _updating = true;
            for (int i = 0; i < Modes.Length; i++)
            {
                var button = _buttons[i];
                if (button == null)
                {
                    continue;
                }
                // A mode outside Modes, such as None, unchecks all three buttons.
                button.IsChecked = Modes[i] == SelectedRippingMode;
                // While HasError is true no button can be clicked, so the user cannot change the
                // selection.
                button.IsEnabled = !HasError;
                button.Margin = new Thickness(0, 0, RadioButtonPaddingRight, 0);
            }
            _updating = false;
        }
    }
}
