/*
 * Limits two resolution text boxes to short digit-only values and opens the encoder settings
 * dialog. Before a keystroke lands, the preview handler rejects input that has a non-digit or
 * would make the text too long. Text that changes by other means, such as a paste, is cleaned
 * afterwards by stripping non-digits and clearing a lone "0". The dialog gets the control's
 * EditProfileVM and is owned by the containing window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Ellemex.Recode.ViewModels;
using Ellemex.Recode.Dialogs;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Interaction logic for ProfileVideoEditControlAdvance.xaml
    /// </summary>
    public partial class ProfileVideoEditControlAdvance : UserControl
    {
        public ProfileVideoEditControlAdvance()
        {
            InitializeComponent();
        }

        private void txtHeightRes_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            PreviewTextInput4All(sender, e);
        }

        private void txtWidthRes_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            PreviewTextInput4All(sender, e);
        }

        /// <summary>
        /// Исправление введенного значения
        /// </summary>
        private void txtHeightRes_TextChanged(object sender, TextChangedEventArgs e)
        {
            
            SetCoreectValue(sender);
        }

        /// <summary>
        /// Исправление введенного значения
        /// </summary>
        private void txtWidthRes_TextChanged(object sender, TextChangedEventArgs e)
        {
            
            SetCoreectValue(sender);
        }

        /// <summary>
        /// Изменяем содержимое формы в соответствии с введенным значением
        /// </summary>
        private void SetCoreectValue(object sender)
        {
            TextBox tb = (TextBox)sender;
            if (tb != null)
            {
                string strCorrect;
                // Char.IsNumber accepts any Unicode numeric character, not only 0–9, so those pass
                // through as well.
                if (!AreAllValidNumericChars(tb.Text,out strCorrect))
                {
                    // Setting Text raises TextChanged again and re-enters this method, but the
                    // second pass finds only digits, so the recursion stops there.
                    tb.Text = strCorrect;
                }
                // Only the exact text "0" is cleared; "00" or "05" are kept.
                if (tb.Text == "0")
                {
                    tb.Text = "";
                }
            }
        }

        private void PreviewTextInput4All(object sender, TextCompositionEventArgs e)
        {
            string str;
            // The whole composed text is rejected if any character is not a digit; nothing is
            // partly accepted.
            e.Handled = !AreAllValidNumericChars(e.Text,out str);
            TextBox tb = (TextBox)sender;
            if (tb != null)
            {
                // Length after typing replaces the selection. For example, "1920" with nothing
                // selected plus "1" gives 4 - 0 + 1 = 5, which is rejected, so at most four
                // characters can be typed.
                e.Handled |= (tb.Text.Length - tb.SelectionLength + e.Text.Length) >= 5;
            }
            base.OnPreviewTextInput(e);
        }

        private bool AreAllValidNumericChars(string str, out string corrVal)
        {
            corrVal = "";
            bool ret = true;
            foreach (char ch in str)
            {
                if (Char.IsNumber(ch))
                {
                    corrVal += ch;
                }
                else
                {
                    ret = false;
                }
            }
            return ret;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // "as" yields null when DataContext is of another type, and that null is passed on to
            // the dialog.
            EditProfileVM vm = this.DataContext as EditProfileVM;
            var dlg = new EncoderSettingsDlg(vm) { Owner = Window.GetWindow(this) };
            // ShowDialog blocks until the dialog closes.
            dlg.ShowDialog();
        }
    }
}
