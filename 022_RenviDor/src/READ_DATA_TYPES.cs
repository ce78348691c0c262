/*
 * Defines bit values for read options; each member except RD_DEFAULT is a distinct power of two,
 * so members can be ORed together.
 */
namespace RenviDor
{
    public enum READ_DATA_TYPES : int
    {
        /// <summary>
        /// Zero sets no bit, so (x &amp; RD_DEFAULT) is always 0. Example of a combination:
        /// RD_READ_CONFIG | RD_READ_CONFIG_FILE_BACKUP = 4 | 32 = 36.
        /// </summary>
        RD_DEFAULT = 0,
        RD_READ_BACKUP_TREE = 1,
        RD_NOT_CHANGE_VERSION = 2,
        RD_READ_CONFIG = 4,
        RD_READ_CONFIG_SMART_BACKUP = 8,
        RD_READ_CONFIG_ONLINE_BACKUP = 16,
        RD_READ_CONFIG_FILE_BACKUP = 32,
        RD_READ_CONFIG_DRIVE_BACKUP = 64,
        RD_READ_CONFIG_RESTORE_FILE = 128,
        RD_READ_CONFIG_SYNC_FILE = 256,
        RD_READ_CONFIG_RESTORE_DRIVE = 512,
        RD_READ_CONFIG_CREATE_FILES = 1024,
        RD_READ_CONFIG_ONLINE_SYNCHRONIZE = 2048,
        RD_WRITE_TEMPLATE_FILE = 4096,
        RD_OPEN_BACKUP_FOR_RESTORE = 8192,
        RD_READ_CONFIG_ONE_CLICK_BACKUP = 16384,
        RD_READ_NO_PARTITION_LIST = 32768,
    }
}
