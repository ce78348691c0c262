/*
 * Code-behind for the import options page. It accepts only digit keystrokes and lets Return move
 * focus to the options dialog's default button. Every key press also turns on the import-count
 * limit. Both handlers expect DataContext to be an OptionsDialogVM.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Input;
using Ellemex.Framework.UXLibrary.Helper;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Interaction logic for OptionsImportPage.xaml
    /// </summary>
    public partial class OptionsImportPage : UserControl
    {
        public OptionsImportPage()
        {
            InitializeComponent();
        }

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            Ellemex.Recode.ViewModels.OptionsDialogVM optionsDialogVM = this.DataContext as Ellemex.Recode.ViewModels.OptionsDialogVM;
            // This runs for every key, including Return, before the Return check.
            optionsDialogVM.Options.ImportOptions.LimitAmountOfImportingMediaFiles = true;
            if (e.Key == System.Windows.Input.Key.Return)
            {
                optionsDialogVM.FireMoveFocusToDefaultButtonEvent(this, EventArgs.Empty);
                e.Handled = true;
            }            
        }

        private void OnPreviewTextInputHandler(object sender, TextCompositionEventArgs e)
        {
            // Keystroke text containing any non-digit is rejected: "7" is accepted, while "-" or
            // "." gets Handled and is not inserted.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]");
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}
