/*
 * Enumerations for task kind, completion outcome and protocol, plus event data carrying the
 * TransferTask itself instead of its parameters.
 */
using System;

namespace NetworkFileTransferLibrary
{
    /// <summary>
    /// Task type enumeration.
    /// </summary>
    public enum TaskType
    {
        Upload,
        /// <summary>
        /// TaskFactory builds tasks only for Download; any other type traces a warning and returns
        /// null.
        /// </summary>
        Download,
        Synchronize
    }

    /// <summary>
    /// Task completed code enumeration.
    /// </summary>
    public enum TaskCompletedCode
    {
        Normal,
        FileLocked,
        ReadingError,
        PathUnkonwn,
        TimedOut,
        Aborted,
        WriteFileTimeOut,
        Failed,
        FailedToConnect,
        FailToRename,
        NotEnoughSpace
    }

    /// <summary>
    /// Task protocol.
    /// </summary>
    public enum TaskProtocol
    {
        /// <summary>
        /// Returned for requests that are neither HTTP nor FTP.
        /// </summary>
        Undefined,
        HTTP,
        FTP
    }

    public class TasksChangedEventArgs : EventArgs
    {
        public TasksChangedEventArgs(TransferTask task)
            : base()
        {
            Task = task;
        }

        public TransferTask Task { get; private set; }
    }
}
