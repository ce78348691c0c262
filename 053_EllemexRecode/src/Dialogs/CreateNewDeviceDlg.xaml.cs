/*
 * Asks for the name of a new device and writes it into the options view model passed in, which is
 * also the data context. The text box starts with a localized text. OK copies the box into
 * NewDeviceName unless it is empty, and both buttons then just close the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ellemex.Recode.Resources;
using Ellemex.Framework.UXLibrary.Controls;
using Ellemex.Recode.ViewModels;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Dialogs
{
    /// <summary>
    /// Interaktionslogik für CreateNewDeviceDlg.xaml
    /// </summary>
    public partial class CreateNewDeviceDlg : ToolWindow
    {
        // Member
        OptionsDialogVM _dialogViewModel;
        
        /// <summary>
        /// C'TOR
        /// </summary>
        /// <param name="odvm">The view model of the options dialog</param>
        public CreateNewDeviceDlg(OptionsDialogVM odvm)
        {
            InitializeComponent();
            TextBox1.Text = StringLoader.LoadString("idsDlgNewDeviceTitle");
            _dialogViewModel = odvm;
            this.DataContext = _dialogViewModel;
        }

        #region Event Handlers
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // Set the new name
            if (!string.IsNullOrEmpty(TextBox1.Text))
            {
                // An empty box leaves NewDeviceName at whatever value it already had.
                _dialogViewModel.NewDeviceName = TextBox1.Text;
            }

            // Close the dialog
            this.Close();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // do nothing, just close the Dialog
            this.Close();
        }
        #endregion

        /// <summary>
        /// Return and Escape only move focus to the OK or Cancel button and mark the key as
        /// handled; neither one presses the button.
        /// </summary>
        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                OKButton.Focus();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                CancelButton.Focus();
                e.Handled = true;
            }
        }
    }
}
