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
        private string _itemsToImport = string.Empty;

        /// <summary>
        /// The dialog is to be closed.
        /// </summary>
        public event EventHandler CloseDlg;

        public string ItemsToImport
        {
            get { return _itemsToImport; }
            set
            {
                _itemsToImport = value ?? string.Empty;
                ReportPropertyChanged("ItemsToImport");
            }
        }

        /// <summary>
        /// Imports the paths entered (quotes removed) and closes the dialog.
        /// </summary>
        public ICommand ImportCommand
        {
            get
            {
                return new RelayCommand(a =>
                {
                    var paths = _itemsToImport.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                                              .Select(p => p.Trim().Trim('"'))
                                              .Where(p => p.Length > 0)
                                              .ToArray();
                    if (paths.Length > 0)
                    {
                        Locator.Instance.HomeVM.ImportMedia(MediaSourceType.Any, paths);
                    }
                    var handler = CloseDlg;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                });
            }
        }
    }
}
