/*
 * Numbers kinds of work from 0 to 22 with no gaps; no underlying type is written, so the type is
 * int like its sibling enums.
 */
namespace RenviDor
{
    public enum WorkType
    {
        eWorkFileNormalBackup = 0,
        eWorkFileIncrementalBackup = 1,
        eWorkFileUpdateBackup = 2,
        eWorkFileDifferentialBackup = 3,
        eWorkDriveBackup = 4,
        eWorkDriveIncrementalBackup = 5,
        eWorkOnlineBackup = 6,
        eWorkLocalBackup = 7,
        eWorkOnlineDelete = 8,
        eWorkDriveRestore = 9,
        eWorkDriveVerify = 10,
        eWorkDriveMerge = 11,
        eWorkFileVerify = 12,
        eWorkFileRestore = 13,
        eWorkOnlineRestore = 14,
        eWorkLocalRestore = 15,
        eWorkCreateFiles = 16,
        eWorkCreateBootDisc = 17,
        eWorkCreateSyncClient = 18,
        eWorkOnlineSynchronize = 19,
        eWorkSync = 20,
        eWorkDeleteFiles = 21,
        /// <summary>
        /// The no-work member comes last at 22 rather than 0, so default(WorkType) is
        /// eWorkFileNormalBackup.
        /// </summary>
        eNoWorkType = 22
    }
}
