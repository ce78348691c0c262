using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace MITETOR.MetaDataWPF.View.Controls.PropertyControls
{
    /// <summary>
    /// Logic for the <see cref="TextBoxPropertyControl"/> control.
    /// </summary>
    public class TextBoxPropertyControl : TextBox
    {
        /// <summary>
        /// Field for <see cref="IsMultiline"/>
        /// </summary>
        private bool _isMultiline;

        /// <summary>
        /// Property which defines if only numbers should be allowed
        /// </summary>
        public bool AllowsOnlyNumbers { get; set; }

        /// <summary>
        /// Property for determining if the <see cref="TextBoxPropertyControl"/> should behave as multiline.
        /// </summary>
        public bool IsMultiline
        {
            get
            {
                return _isMultiline;
            }
            set
            {
                if (_isMultiline == value)
                {
                    return;
                }

                _isMultiline = value;
                // AcceptsReturn and wrapping follow the flag, while the vertical scroll bar is
                // hidden in both modes.
                this.AcceptsReturn = IsMultiline;
                TextWrapping = IsMultiline ? TextWrapping.Wrap : TextWrapping.NoWrap;
                VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            }
        }
        /// <summary>
        /// Constructor which prepares the bindings.
        /// </summary>
        public TextBoxPropertyControl()
        {
            AllowsOnlyNumbers = false;
            // Because the field already starts false, the setter returns early here and does not
            // touch AcceptsReturn, wrapping or the scroll bar.
            IsMultiline = false;
            Loaded += PrepareBindings;
            TextChanged += TextBoxPropertyControl_TextChanged;
            PreviewTextInput += TextBoxPropertyControl_PreviewTextInput;

            // This mirrors the ComboBox control, applying the implicit TextBox style that a
            // subclass would not pick up by itself.
            var style = TryFindResource(typeof(TextBox));

            if (style != null && style is Style)
            {
                Style = style as Style;
            }
        }

        /// <summary>
        /// Prepares the bindings between the view and ViewModel.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event args</param>
        private void PrepareBindings(object sender, RoutedEventArgs e)
        {
            var valueBinding = new Binding("DataContext.Value");
            valueBinding.RelativeSource = new RelativeSource(
                RelativeSourceMode.FindAncestor,
                typeof(RevocablePropertyControlView),
                1);
            valueBinding.Mode = BindingMode.TwoWay;
            // Text is pushed back to the view model with the default LostFocus trigger, so Value
            // changes when the box loses focus, not on each keystroke.
            this.SetBinding(TextProperty, valueBinding);

            var editableBinding = new Binding("DataContext.IsEnabled");
            editableBinding.RelativeSource = new RelativeSource(
                RelativeSourceMode.FindAncestor,
                typeof(RevocablePropertyControlView),
                1);
            editableBinding.Mode = BindingMode.TwoWay;
            this.SetBinding(IsEnabledProperty, editableBinding);
        }

        /// <summary>
        /// Handles the textchanged event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxPropertyControl_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!AllowsOnlyNumbers)
            {
                return;
            }
            // Spaces are filtered here because the space key usually raises no PreviewTextInput,
            // so the numbers-only check there never sees it.
            if( this.Text.Contains(" "))
            {
                // The caret is put where the first space was; for "12 3" with the caret after the
                // space, text becomes "123" and the caret sits at 2.
                int caretLoc = this.Text.IndexOf(" ");
                // Setting Text raises TextChanged again, but that second pass finds no space and
                // stops.
                this.Text = this.Text.Replace(" ", "");
                this.Select(caretLoc, 0);
            }
        }
        
        /// <summary>
        /// Handles textinput-events.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxPropertyControl_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
           if (!AllowsOnlyNumbers)
            {
                return;
            }

            try
            {
                // Each typed piece is accepted only if Convert.ToInt32 parses it, so a single
                // digit passes while "." or "-" is blocked; pasted text skips this event and is
                // not checked here.
                Convert.ToInt32(e.Text);
            }
            catch (Exception)
            {
                // Marking the event handled discards the input before it reaches the text.
                e.Handled = true;
            }
        }
    }
}
