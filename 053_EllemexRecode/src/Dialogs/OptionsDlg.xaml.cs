/*
 * Options window that creates its own OptionsDialogVM and uses it as the data context. OK saves
 * and closes, Cancel closes without saving, and Reset resets the view model's options. The view
 * model can raise an event to move focus to the OK button.
 */
using System.Windows;
using Ellemex.Framework.UXLibrary.Controls;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Dialogs
{
    /// <summary>
    /// Interaction logic for OptionsDlg.xaml
    /// </summary>
    public partial class OptionsDlg : ToolWindow
    {
        public OptionsDialogVM OptionsDialogViewModel
        {
            get; private set;
        }

        public OptionsDlg()
        {
            InitializeComponent();
            OptionsDialogViewModel = new OptionsDialogVM();
            DataContext = OptionsDialogViewModel;
            Loaded += self_Loaded;
            Unloaded += self_Unloaded;
        }

        /// <summary>
        /// Subscribing on Loaded and unsubscribing on Unloaded stops the view model from holding a
        /// reference to this window after it leaves the visual tree.
        /// </summary>
        private void self_Loaded(object sender, RoutedEventArgs e)
        {
            OptionsDialogViewModel.MoveFocusToDefaultButtonEvent += MovedFocusToDefaultButton;
        }

        private void self_Unloaded(object sender, RoutedEventArgs e)
        {
            OptionsDialogViewModel.MoveFocusToDefaultButtonEvent -= MovedFocusToDefaultButton;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            OptionsDialogViewModel.SaveOptions();
            Close();
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            OptionsDialogViewModel.ResetOptions();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// ApplyPermanentChanges is separate from SaveOptions, and this handler is the only place
        /// here that calls it.
        /// </summary>
        private void DialogClosed(object sender, System.EventArgs e)
        {
            OptionsDialogViewModel.ApplyPermanentChanges();
        }

        private void MovedFocusToDefaultButton(object sender, System.EventArgs args)
        {
            btnOk.Focus();
        }
    }
}
