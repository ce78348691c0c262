/*
 * Update states are numbered implicitly in declaration order, from IDLE at 0 to
 * USERMODEINSTALL_INSTALLING at 22; NONE is 20, not 0.
 */
namespace AlleNex.Interop
{
    public enum UpdateStatus
    {
        /// <summary>
        /// Adding, removing or reordering members renumbers every member after the change, so uint
        /// states compared against this enum would map to different names.
        /// </summary>
        UPDATESTATUS_IDLE,
        UPDATESTATUS_DOWNLOAD_PENDING,
        UPDATESTATUS_DOWNLOADING,
        UPDATESTATUS_INSTALL_PENDING,
        UPDATESTATUS_INSTALLING,
        UPDATESTATUS_REBOOT_PENDING,
        UPDATESTATUS_CHECK_FOR_UPDATES,
        UPDATESTATUS_DM_DOWN,
        UPDATESTATUS_IM_DOWN,
        UPDATESTATUS_DMIM_DOWN,
        UPDATESTATUS_DM_ERROR,
        UPDATESTATUS_IM_ERROR,
        UPDATESTATUS_DMIM_ERROR,
        UPDATESTATUS_SELF_UPDATE,
        UPDATESTATUS_SELF_UPDATE_PENDING,
        UPDATESTATUS_MAINTENANCE,
        UPDATESTATUS_INITIALIZING,
        UPDATESTATUS_TERMINATING,
        UPDATESTATUS_TERMINATED,
        UPDATESTATUS_DOWNLOADING_SELF_UPDATE,
        UPDATESTATUS_NONE,
        UPDATESTATUS_USERMODEINSTALL_PENDING,
        UPDATESTATUS_USERMODEINSTALL_INSTALLING
    }
}
