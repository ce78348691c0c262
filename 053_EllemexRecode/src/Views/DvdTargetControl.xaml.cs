/*
 * Limits the copies box to text that converts to an integer, and turns Return in a bound text
 * field into a request to the main view model to move focus to the default button.
 */
namespace Ellemex.Recode.Views
{
  using System;
  using System.Windows.Input;
  using Ellemex.Recode.ViewModels;

  /// <summary>
  /// Interaction logic for DvdTargetControl.xaml
  /// </summary>
  public partial class DvdTargetControl
  {
    #region Construction
    public DvdTargetControl()
    {
      this.InitializeComponent();
    }
    #endregion

    #region Event Handlers
    private void txtNumOfCopies_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      try
      {
        // Each typed chunk, such as "7", converts, while "a" throws and is swallowed, so the
        // result is only a test.
        Convert.ToInt32(e.Text);
      }
      catch
      {
        e.Handled = true;
      }
    }

    private void textBlock_KeyDownHandler(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Return)
      {
        MainVMBase viewModel = this.DataContext as MainVMBase;
        if (viewModel != null)
        {
          viewModel.FireMoveFocusToDefaultButtonEvent(this, EventArgs.Empty);
        }

        // Marked handled even without a view model, so ordinary handlers further up do not act on
        // Return.
        e.Handled = true;
      }
    }
    #endregion
  }
}
