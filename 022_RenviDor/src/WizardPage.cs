/*
 * Numbers wizard pages from 0 to 28 with no gaps; _IInstanceManagerEvents.GetActivePage reports
 * the current page through a ref parameter of this type.
 */
namespace RenviDor
{
    public enum WizardPage : int
    {
        /// <summary>
        /// Zero is default(WizardPage), the value a field or array slot holds before anything is
        /// stored.
        /// </summary>
        WizardPageNone = 0,
        Go_To_Next = 1,
        Backup_FileSourceSelection = 2,
        Backup_TargetSelection = 3,
        Backup_Settings = 4,
        Restore_FileSourceSelection = 5,
        Restore_FileTargetSelection = 6,
        Backup_DriveSourceSelection = 7,
        Restore_DriveSourceSelection = 8,
        Restore_DriveTargetSelection = 9,
        CreateBootableDisc_TargetSelection = 10,
        CreateStandaloneSyncClient_TargetSelection = 11,
        Verify_Backup_SourceSelection = 12,
        CreateSync_FolderSelection = 13,
        CreateSync_Configurations = 14,
        AutoBackup_Options = 15,
        SmartBackup_Status = 16,
        SmartBackup_Target_Information = 17,
        SmartBackup_Settings = 18,
        OnlineBackup_SelectData = 19,
        OnlineBackup_LoginOnlineAccount = 20,
        OnlineBackup_CreateOnlineAccount = 21,
        OnlineBackup_Status = 22,
        OnlineBackup_RestoreContent = 23,
        OnlineBackup_DeleteContent = 24,
        OnlineBackup_SubscriptionSetting = 25,
        TaskSelectionPage = 26,
        /// <summary>
        /// Restore_SourceSelection and Restore_TargetSelection (27 and 28) are separate members
        /// from the file and drive variants at 5, 6, 8 and 9.
        /// </summary>
        Restore_SourceSelection = 27,
        Restore_TargetSelection = 28
    }
}
