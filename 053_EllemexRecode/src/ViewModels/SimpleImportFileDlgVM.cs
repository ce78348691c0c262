using System;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// The dialog that imports the files or folders typed or pasted into it, one a line.
    /// </summary>
    public class SimpleImportFileDlgVM : ViewModelBase
    {
        /// <summary>
        /// The dialog is to be closed.
        /// </summary>
        public event EventHandler CloseDlg;
    }
}
