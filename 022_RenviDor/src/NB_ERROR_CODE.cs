/*
 * Engine result codes where EC_SUCCESS is 1, so zero, the default, is EC_UNKNOWN, not success.
 */
#pragma warning disable 1591

namespace RenviDor
{
    public enum NB_ERROR_CODE
    {
        EC_UNKNOWN,
        EC_SUCCESS,
        EC_FAILED,
        EC_INVALID_FILE_PATH,
        EC_INVALID_BACKUP_FILE,
        EC_INVALID_PASSWORD,
        EC_FIRST_ARCHIVE_NEED,
        EC_LAST_ARCHIVE_NEED,
        EC_DIRTY_BACKUP,
    }
}

#pragma warning restore 1591
