/*
 * Numbers wizard kinds from 0 to 17 without gaps; GetActiveWizard in _IInstanceManagerEvents
 * passes one by ref, and 0, the default value, is WizardTypeNone.
 */
namespace RenviDor
{
    public enum WizardType : int
    {
        WizardTypeNone = 0,
        TaskSelection = 1,
        AutoBackup = 2,
        Backup_File = 3,
        Backup_Categories = 4,
        Backup_Drive = 5,
        Cloning = 6,
        Sync_CreateNew = 7,
        Restore_Drive = 8,
        Backup_System = 9,
        Restore_File = 10,
        Restore_System = 11,
        Create_BootableDisc = 12,
        CreateStandaloneSyncClient = 13,
        VerifyBackup = 14,
        Restore_FileAndDrive = 15,
        Manage_Backup = 16,
        StartLiveBackup = 17
    }
}
