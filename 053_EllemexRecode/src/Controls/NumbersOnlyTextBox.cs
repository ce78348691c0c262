/*
 * Rejects any typed or pasted text that contains a non-digit character, checking typed input in
 * the preview stage and pasted input through a pasting handler.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// A text box that takes digits only, typed or pasted.
    /// </summary>
    public class NumbersOnlyTextBox : TextBox
    {
        public NumbersOnlyTextBox()
        {
            DataObject.AddPastingHandler(this, OnPasting);
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (!IsDigitsOnly(e.Text))
            {
                e.Handled = true;
            }
            base.OnPreviewTextInput(e);
        }

        private static void OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            var text = e.DataObject.GetData(typeof(string)) as string;
            // A clipboard without a string form gives null here, so that paste is cancelled too.
            if (text == null || !IsDigitsOnly(text))
            {
                e.CancelCommand();
            }
        }

        private static bool IsDigitsOnly(string text)
        {
            // Empty text passes, and char.IsDigit also accepts non-ASCII decimal digits.
            return text.All(char.IsDigit);
        }
    }
}
