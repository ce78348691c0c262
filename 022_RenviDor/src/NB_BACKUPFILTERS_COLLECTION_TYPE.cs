/*
 * Collection selectors for backup filters: extensions at 0, filter profile at 1.
 */
#pragma warning disable 1591

namespace RenviDor
{
    public enum NB_BACKUPFILTERS_COLLECTION_TYPE
    {
        NB_BACKUPFILTERS_COLLECTION_EXTENSIONS,
        NB_BACKUPFILTERS_COLLECTION_FILTERPROFILE,
    }
}

#pragma warning restore 1591
