/*
 * Code-behind for the output options page. It only loads its XAML and lets Return ask the dialog
 * view model to move focus to the default button.
 */
using System;
using Ellemex.Framework.UXLibrary.Helper;
using System.Windows.Controls;
using System.Windows.Input;
using Ellemex.Recode;
using System.Diagnostics.CodeAnalysis;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Interaction logic for OptionsOutputPage.xaml
    /// </summary>
    public partial class OptionsOutputPage : UserControl
    {
        public OptionsOutputPage()
        {
            InitializeComponent();        
        }

        #region user movable controls

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // The DataContext is read only when Return is pressed, and it is expected to be
                // the dialog's view model.
                Ellemex.Recode.ViewModels.OptionsDialogVM optionsDialogVM = this.DataContext as Ellemex.Recode.ViewModels.OptionsDialogVM;
                optionsDialogVM.FireMoveFocusToDefaultButtonEvent(this, EventArgs.Empty);
                // Marking Return handled keeps other handlers from processing the same key press.
                e.Handled = true;
            }
        }

        #endregion user movable controls
    }
}
