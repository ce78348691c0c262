/*
 * Synchronisation modes; eNBSyncNone is zero, and the others count up from one.
 */
#pragma warning disable 1591

namespace RenviDor
{
    public enum NBSyncType
    {
        eNBSyncNone,
        eNBSyncSynchronize,
        eNBSyncEcho,
        eNBSyncSubscribe,
        eNBSyncContribute,
        eNBSyncCombine,
    }
}

#pragma warning restore 1591
