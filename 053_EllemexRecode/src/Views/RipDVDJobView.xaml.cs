/*
 * Clicking a job row makes its view model the current job on the shared master view model.
 */
namespace Ellemex.Recode.Views
{
  using System.Windows.Controls;
  using System.Windows.Input;
  using Ellemex.Recode.Helper;

  /// <summary>
  /// Interaction logic for RipDVDJobView.xaml
  /// </summary>
  public partial class RipDVDJobView
  {
    #region Construction
    public RipDVDJobView()
    {
      this.InitializeComponent();
    }
    #endregion

    #region Event Handlers
    private void UserControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Runs before child controls see the press, since preview events tunnel; a DataContext that
      // is not a JobVMBase clears the current job to null.
      Locator.Instance.MasterVM.CurrentJobViewModel = this.DataContext as Ellemex.Recode.ViewModels.JobVMBase;
    }
    #endregion
  }
}
