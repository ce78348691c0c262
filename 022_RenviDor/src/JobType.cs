/*
 * Kinds of job, covering both triggers and operations. Values are implicit positions, so inserting
 * or reordering members shifts every later value; for example, eJobNoType is 10, not the last
 * member.
 */
namespace RenviDor
{
    public enum JobType
    {
        eJobOnce,
        eJobDaily,
        eJobWeekly,
        eJobManual,
        eJobMonthly,
        eJobOnIdle,
        eJobAtSystemStart,
        eJobAtLogon,
        eJobOnlineAutomatic,
        eJobDiscAutomatic,
        eJobNoType,
        eJobOnDirChange,
        eJobAutoBackup,
        eJobFileRestore,
        eJobDelete,
        eJobCreateBootDisc,
        eJobDriveRestore,
        eJobFileVerify,
        eJobDriveVerify,
        eJobDriveClone,
        eJobSynchronize,
        eJobCreateFiles,
        eJobCreateSyncClient,
        eJobCreateAutoBackupClient,
        eJobImport,
        eJobExport,
        eJobOnPlugDeviceIn,
        eJobMergeDriveBackup,
        eJobOneClickBackup
    }
}
