/*
 * Backup target medium kinds; zero, eNone, means no medium.
 */
namespace RenviDor
{
    public enum Medium_Type
    {
        eNone,
        eHDD,
        eCD,
        eFTP,
        eTape,
        eOnlineStorage,
        eNetwork,
        eRemoveable
    }
}
