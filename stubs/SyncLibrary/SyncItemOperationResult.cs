// Stand-in for the suite's sync engine library (SyncLibrary), which the first commit lacks.
// SyncItemOperationResult: how the sync of one item ended.

namespace SyncLibrary
{
    public enum SyncItemOperationResult
    {
        Error,
        AccessDenied,
        Cancelled,
        ComputerSpaceFull,
        DeviceSpaceFull,
        FileNotFound,
        SourceFileOffline,
        TranscodingFailed,
        Skip
    }
}
