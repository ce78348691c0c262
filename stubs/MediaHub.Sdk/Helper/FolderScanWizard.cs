// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// FolderScanWizard: the wizard in which the user picks folders to add to the media library. Here
// the plain folder dialog of Windows Forms asks for one folder; Launch hands the chosen folders to
// the callback (nothing when cancelled). IsRunning is true while the dialog is shown.

using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Elnolin.Sdk.Helper
{
    public sealed class FolderScanWizard
    {
        private static readonly FolderScanWizard instance = new FolderScanWizard();

        private FolderScanWizard()
        {
        }

        public static FolderScanWizard Instance
        {
            get { return instance; }
        }

        public bool IsRunning { get; private set; }

        public void Launch(Action<IEnumerable<string>> foldersChosen)
        {
            if (IsRunning)
            {
                return;
            }

            IsRunning = true;
            try
            {
                using (var dialog = new FolderBrowserDialog())
                {
                    if (dialog.ShowDialog() == DialogResult.OK && foldersChosen != null)
                    {
                        foldersChosen(new[] { dialog.SelectedPath });
                    }
                }
            }
            finally
            {
                IsRunning = false;
            }
        }
    }
}
