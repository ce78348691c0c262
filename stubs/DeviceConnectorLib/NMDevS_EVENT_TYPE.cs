// Stand-in for the native DeviceConnector component's COM interop: NMDevS_EVENT_TYPE, the kind of a device
// event ("NMDevS_EventContext_EventType"): device attach/ready/remove/finalize/config update and file
// create/write-close/delete/rename.
namespace DeviceConnectorLib
{
    public enum NMDevS_EVENT_TYPE
    {
        NMDevS_ET_ATTACH,
        NMDevS_ET_READY,
        NMDevS_ET_REMOVE,
        NMDevS_ET_FINALIZE,
        NMDevS_ET_CONFIG_UPDATE,
        NMDevS_ET_FILE_CREATE,
        NMDevS_ET_FILE_WRITE_CLOSE,
        NMDevS_ET_FILE_DELETE,
        NMDevS_ET_FILE_RENAME
    }
}
