namespace RenviDor
{
    /// <summary>
    /// Selector types of the engine's property, collection, query and licence-limitation calls.
    /// Their named values are fixed by the engine's type library and are not among these
    /// declarations, so none is named here; a caller passes the engine's number cast to the type.
    /// </summary>
    public enum NB_LICENSE_LIMITATION_TYPE
    {
    }

    public enum NB_JOBDATA_PROPERTY_TYPE
    {
    }

    public enum NB_NBKEYVALUEITEM_PROPERTY_TYPE
    {
    }

    public enum NB_NTFSCHANGEJOURNAL_COLLECTION_TYPE
    {
    }

    public enum NB_NTFSCHANGEJOURNAL_PROPERTY_TYPE
    {
    }

    public enum NB_ONLINE_COLLECTION_TYPE
    {
    }

    public enum NB_ONLINE_QUERY_TYPE
    {
    }

    public enum NB_ONLINE_SERVICE_PROPERTY_TYPE
    {
    }

    public enum NB_ONLINE_SERVICE_DATA_PROPERTY_TYPE
    {
    }

    public enum NB_PARTITION_MANAGER_COLLECTION_TYPE
    {
    }

    public enum NB_PARTITION_MANAGER_PROPERTY_TYPE
    {
    }

    public enum NB_PREFERENCES_COLLECTION_TYPE
    {
    }
}
