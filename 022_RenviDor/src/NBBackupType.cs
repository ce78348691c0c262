/*
 * File and drive backup modes plus sync; eNoBackup sits at 7, not zero.
 */
namespace RenviDor
{
    public enum NBBackupType
    {
        eFileNormalBackup,
        eFileIncrementalBackup,
        eFileUpdateBackup,
        eFileDifferentialBackup,
        eDriveNormalBackup,
        eDriveIncrementalBackup,
        eFileSync,
        eNoBackup,
        eFileSmartBackup
    }
}
