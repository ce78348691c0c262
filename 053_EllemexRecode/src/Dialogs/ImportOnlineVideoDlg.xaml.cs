/*
 * Hosts the online-media import view, bound to the given ImportOnlineMediaVM and owned by the
 * application's main window. The view model's cache is reloaded once the window has loaded. Both
 * buttons stop the view model's threads before setting DialogResult, which closes the modal
 * window, and Add also saves the selected files.
 */
using System.Windows;
using System.Windows.Input;
using Ellemex.Framework.UXLibrary.Controls;
using Ellemex.Recode.Helper;
using Ellemex.Recode.ViewModels;
using Ellemex.Recode.Controls;

namespace Ellemex.Recode.Dialogs
{
    /// <summary>
    /// Interaction logic for ImportOnlineVideoDlg.xaml
    /// </summary>
    public partial class ImportOnlineVideoDlg : ToolWindow
    {
        public ImportOnlineVideoDlg(ImportOnlineMediaVM importOnlineMediaVM)
        {
            InitializeComponent();

            Owner = Application.Current.MainWindow;

            DataContext = importOnlineMediaVM;

            Loaded += (sender, e) =>
            {
                importOnlineMediaVM.ReloadCache();
            };
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            ImportOnlineMediaVM importVM = DataContext as ImportOnlineMediaVM;

            if (importVM != null)
            {
                importVM.StopThreads();
            }

            this.DialogResult = false;
        }

        private void btAdd_Click(object sender, RoutedEventArgs e)
        {
            // The wait cursor covers stopping the threads and saving the selection, and is reset
            // before setting DialogResult closes the window.
            this.Cursor = System.Windows.Input.Cursors.Wait;
            ImportOnlineMediaVM importVM = DataContext as ImportOnlineMediaVM;

            if (importVM != null)
            {
                importVM.StopThreads();
                importVM.SaveSelectedFiles();
            }
            this.Cursor = System.Windows.Input.Cursors.Arrow;
            this.DialogResult = true;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Shows a localized information box and leaves the dialog open.
            RecodeMessageBox.ShowLocalized("idsImportOnlineVideoInfo", "idsImportOnlineVideo");
        }
    }
}
