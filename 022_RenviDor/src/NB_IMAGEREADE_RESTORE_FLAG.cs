/*
 * Restore flags with values 1 and 2; there is no zero member.
 */
#pragma warning disable 1591

namespace RenviDor
{
    public enum NB_IMAGEREADE_RESTORE_FLAG
    {
        NBIR_RESOTRE_FLAG_NEED_RESTORE = 1,
        NBIR_RESTORE_FLAG_MANUAL_SET,
    }
}

#pragma warning restore 1591
