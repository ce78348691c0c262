/*
 * Clicking a job row makes its view model the master view model's current job.
 */
namespace Ellemex.Recode.Views
{
  using System.Windows.Controls;
  using System.Windows.Input;
  using Ellemex.Recode.Helper;

  public partial class RipBDJobView
  {
    #region Construction
    public RipBDJobView()
    {
      this.InitializeComponent();
    }
    #endregion

    #region Event Handlers
    private void UserControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // The preview event tunnels, so this runs before child controls handle the press; a
      // non-JobVMBase DataContext yields null.
      Locator.Instance.MasterVM.CurrentJobViewModel = this.DataContext as Ellemex.Recode.ViewModels.JobVMBase;
    }
    #endregion
  }
}
