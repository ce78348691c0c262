// Stand-in for the suite's device sync engine (DeviceSync), which the first commit lacks.
// BackupRestoreOperator: backs a device up and restores it; IsBackupRestoreBusy tells whether one
// runs (none can without the native transfer engine), changes reported by PropertyChanged.

using System.ComponentModel;

namespace DeviceSync
{
    public sealed class BackupRestoreOperator : INotifyPropertyChanged
    {
        private static readonly BackupRestoreOperator instance = new BackupRestoreOperator();

        private BackupRestoreOperator()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public static BackupRestoreOperator Instance
        {
            get { return instance; }
        }

        public bool IsBackupRestoreBusy
        {
            get { return false; }
        }
    }
}
