/*
 * Collection selector for InstanceManagerClass.GetCollection; its only value is 1.
 */
#pragma warning disable 1591

namespace RenviDor
{
    public enum NB_INSTANCE_MANAGER_COLLECTION_TYPE
    {
        NB_INSTANCE_MANAGER_COLLECTION_BACKITUP_WINDOW = 1,
    }
}

#pragma warning restore 1591
