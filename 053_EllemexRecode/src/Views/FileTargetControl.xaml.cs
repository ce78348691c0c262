/*
 * Turns Return in the target path box into a request to the bound main view model to move focus to
 * the default button; other keys pass on untouched.
 */
namespace Ellemex.Recode.Views
{
  using System;
  using System.Windows.Input;
  using Ellemex.Recode.ViewModels;

  /// <summary>
  /// Interaction logic for FileTargetControl.xaml
  /// </summary>
  public partial class FileTargetControl
  {
    #region Construction
    public FileTargetControl()
    {
      this.InitializeComponent();
    }
    #endregion

    #region Event Handlers
    private void txtCurrentTargetPath_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Return)
      {
        // A missing DataContext, or one of another type, just skips the request.
        MainVMBase viewModel = this.DataContext as MainVMBase;
        if (viewModel != null)
        {
          viewModel.FireMoveFocusToDefaultButtonEvent(this, EventArgs.Empty);
        }

        e.Handled = true;
      }
    }
    #endregion
  }
}
