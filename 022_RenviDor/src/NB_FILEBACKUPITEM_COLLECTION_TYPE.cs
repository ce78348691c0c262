/*
 * Collection selectors for a file backup item: parent, child, next, folder and file, 0 to 4.
 */
#pragma warning disable 1591

namespace RenviDor
{
    public enum NB_FILEBACKUPITEM_COLLECTION_TYPE
    {
        NB_FILEBACKUPITEM_COLLECTION_PARENT,
        NB_FILEBACKUPITEM_COLLECTION_CHILD,
        NB_FILEBACKUPITEM_COLLECTION_NEXT,
        NB_FILEBACKUPITEM_COLLECTION_FOLDER,
        NB_FILEBACKUPITEM_COLLECTION_FILE,
    }
}

#pragma warning restore 1591
