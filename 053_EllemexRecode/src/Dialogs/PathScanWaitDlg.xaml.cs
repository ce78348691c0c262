/*
 * Modal wait dialog shown while a threaded path scan runs. Closing it aborts the scan bound as its
 * data context if that scan is still going.
 */
using System;
using System.Windows;

namespace Ellemex.Recode.Dialogs
{
    public partial class PathScanWaitDlg : Framework.UXLibrary.Controls.ToolWindow
    {
        public PathScanWaitDlg()
        {
            InitializeComponent();
            Closed += self_Closed;
        }
 
        private void self_Closed(object sender, EventArgs e)
        {
            var scanner = DataContext as Helper.ThreadedPathScanner;
            if (scanner != null)
            {
                // The scanner closes this dialog itself on Finished or Aborted, so only an earlier
                // close triggers Abort.
                if (scanner.ImportScanStatus != Helper.ThreadedPathScanner.ImportScanerStatus.Aborted &&
                    scanner.ImportScanStatus != Helper.ThreadedPathScanner.ImportScanerStatus.Finished)
                {
                    scanner.Abort();
                }
            }
        }
    }
}
