// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// OperationType: what a device task does (the host's device operations).

namespace Elnolin.Sdk.Enums
{
    public enum OperationType
    {
        CopyOperation,
        UploadOperation,
        MoveOperation,
        SyncOperation,
        LogicalSyncOperation
    }
}
