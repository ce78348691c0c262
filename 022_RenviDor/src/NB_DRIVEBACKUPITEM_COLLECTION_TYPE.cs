/*
 * Single collection selector for drive backup items: drives, value 0.
 */
#pragma warning disable 1591

namespace RenviDor
{
    public enum NB_DRIVEBACKUPITEM_COLLECTION_TYPE
    {
        NB_DRIVEBACKUPITEM_COLLECTION_DRIVE,
    }
}

#pragma warning restore 1591
