/*
 * Shows a job list bound to RipBDJobListVM. Its add handler lets the user pick a folder, stores it
 * as the next starting folder and passes it to the view model for import.
 */
namespace Ellemex.Recode.Views
{
  using System.Windows.Controls;
  using Ellemex.Recode.Controls;
  using Ellemex.Recode.Helper;
  using Ellemex.Recode.Properties;
  using Ellemex.Recode.ViewModels;

  /// <summary>
  /// Interaction logic for RipBDJobListView.xaml
  /// </summary>
  public partial class RipBDJobListView : JobListViewBase<RipBDJobListVM>
  {
    #region Construction
    public RipBDJobListView()
    {
      this.InitializeComponent();
    }
    #endregion

    #region Event Handlers

    private void AddDisc_click(object sender, System.Windows.RoutedEventArgs e)
    {
      string sPath = RecodePickerDialog.SelectFolder(Settings.Default.Options.BD.LastImportFolder);
      // A null or empty path leaves both the stored folder and the job list unchanged.
      if (!string.IsNullOrEmpty(sPath))
      {
        Settings.Default.Options.BD.LastImportFolder = sPath;
        // The single folder is wrapped in a one-element array for StartImport.
        ViewModel.StartImport(new string[] { sPath });
      }
    }

    #endregion
  }
}
