/*
 * Window for naming a profile to save, bound to the given ProfileSaveAsDialogVM; after it closes,
 * IsCancel tells whether OK was accepted.
 */
using System.Windows;
using Ellemex.Framework.UXLibrary.Controls;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Dialogs
{
    /// <summary>
    /// Interaction logic for SaveAsProfile.xaml
    /// </summary>
    public partial class SaveAsProfileDlg : ToolWindow
    {
        public bool IsCancel { get; set; }

        public SaveAsProfileDlg(ProfileSaveAsDialogVM newProfileVM)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            DataContext = newProfileVM;
            // Starts as true, so every close path other than an accepted OK, including the
            // title-bar close button, reads as cancelled.
            IsCancel = true;
        }

        //
        // Event: OnOK
        //
        private void OnOK(object sender, RoutedEventArgs e)
        {
            ProfileSaveAsDialogVM vm = DataContext as ProfileSaveAsDialogVM;

            // If the view model's OnOK returns false, the window stays open; with no view model,
            // OK is still accepted.
            if (vm != null && !vm.OnOK())
                return;

            // ok, set the result and close the
            IsCancel = false;
            Close();
        }   // OnOK


        //
        // Event: OnCancel
        //
        private void OnCancel(object sender, RoutedEventArgs e)
        {
            Close();
        }   // OnCancel

        private void ToolWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Selecting the whole name means the first keystroke replaces it.
            txtProfileName.Focus();
            txtProfileName.SelectAll();
        } // ToolWindow_Loaded
    }
}
