/*
 * Code-behind for the DVD rip job list, whose only action imports a disc folder the user picks,
 * starting from and then remembering the last import folder.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ellemex.Recode.Views
{
    /// <summary>
    /// Interaction logic for RipDvdJobListView.xaml
    /// </summary>
    public partial class RipDvdJobListView : JobListViewBase<ViewModels.RipDvdJobListVM>
    {
        public RipDvdJobListView():base()
        {
            InitializeComponent();
        }

        private void AddDisc_click(object sender, RoutedEventArgs e)
        {
            string folder = Ellemex.Recode.Helper.RecodePickerDialog.SelectFolder(Recode.Properties.Settings.Default.Options.DiscRipping.LastImportFolder);
            // A cancelled or empty selection leaves the setting unchanged and starts no import.
            if (!string.IsNullOrEmpty(folder))
            {
                Recode.Properties.Settings.Default.Options.DiscRipping.LastImportFolder = folder;
                ViewModel.StartImport(new string[1] { folder });
            }
        }
    }
}
