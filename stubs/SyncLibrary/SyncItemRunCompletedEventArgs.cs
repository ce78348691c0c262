// Stand-in for the suite's sync engine library (SyncLibrary), which the first commit lacks.
// SyncItemRunCompletedEventArgs: the end of one item of a sync run: the item (its path or name,
// in Message) and its result.

using System;

namespace SyncLibrary
{
    public class SyncItemRunCompletedEventArgs : EventArgs
    {
        public SyncItemRunCompletedEventArgs(string message, SyncItemOperationResult syncItemOperationResult)
        {
            Message = message;
            SyncItemOperationResult = syncItemOperationResult;
        }

        public string Message { get; private set; }

        public SyncItemOperationResult SyncItemOperationResult { get; private set; }
    }
}
