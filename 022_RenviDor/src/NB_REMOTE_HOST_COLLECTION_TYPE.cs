/*
 * Sole collection selector for NBRemoteHostClass collections, value 0.
 */
namespace RenviDor
{
    public enum NB_REMOTE_HOST_COLLECTION_TYPE
    {
        NB_REMOTE_HOST_COLLECTION_ITEM
    }
}
