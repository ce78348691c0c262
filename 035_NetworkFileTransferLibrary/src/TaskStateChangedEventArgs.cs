/*
 * Task states, plus the event data TransferTask raises when its State setter receives a different
 * value.
 */
namespace NetworkFileTransferLibrary
{
    /// <summary>
    /// Task state enumeration.
    /// </summary>
    public enum TaskState
    {
        /// <summary>
        /// States are stored in config files by name, so renaming a member makes older files fail
        /// to parse and fall back to NotStarted.
        /// </summary>
        NotStarted,
        InProgress,
        Finished,
        Suspended,
        Aborted,
        TimedOut,
        Failed,
        NotEnoughSpace
    }

    public class TaskStateChangedEventArgs : TaskEventArgs
    {
        public TaskStateChangedEventArgs(TaskParameter task, TaskState oldState, TaskState newState)
            : base(task)
        {
            OldState = oldState;
            NewState = newState;
        }

        public TaskState OldState { get; private set; }

        public TaskState NewState { get; private set; }
    }
}
