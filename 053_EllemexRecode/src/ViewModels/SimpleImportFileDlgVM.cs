using System;
using System.Linq;
using System.Windows.Input;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// The dialog that imports the files or folders typed or pasted into it, one a line.
    /// </summary>
    public class SimpleImportFileDlgVM : ViewModelBase
    {
        private RelayCommand _importCommand;

        /// <summary>
        /// The dialog is to be closed.
        /// </summary>
        public event EventHandler CloseDlg;

        /// <summary>
        /// The text typed or pasted: one path a line.
        /// </summary>
        public string ItemsToImport { get; set; }

        /// <summary>
        /// Imports the paths of the non-empty lines into the home view's job lists, whatever media
        /// they hold, and closes the dialog.
        /// </summary>
        public ICommand ImportCommand
        {
            get { return _importCommand ?? (_importCommand = new RelayCommand(a => Import())); }
        }

        private void Import()
        {
            string[] paths = (ItemsToImport ?? string.Empty).Split('\r', '\n').Select(p => p.Trim()).Where(p => p.Length > 0).ToArray();
            if (paths.Length > 0)
            {
                Locator.Instance.HomeVM.ImportMedia(MediaSourceType.Any, paths);
            }
            if (CloseDlg != null)
            {
                CloseDlg(this, EventArgs.Empty);
            }
        }
    }
}
