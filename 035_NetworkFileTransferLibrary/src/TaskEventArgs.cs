/*
 * Event data carrying the TaskParameter of the task that raised the event. The completed variant
 * adds the TaskCompletedCode passed to ReportCompleted.
 */
using System;

namespace NetworkFileTransferLibrary
{
    public class TaskEventArgs : EventArgs
    {
        public TaskEventArgs(TaskParameter task)
        {
            Task = task;
        }

        public TaskParameter Task { get; private set; }
    }

    public class TaskCompletedEventArgs : TaskEventArgs
    {
        public TaskCompletedEventArgs(TaskParameter task, TaskCompletedCode code)
            : base(task)
        {
            Code = code;
        }

        public TaskCompletedCode Code { get; private set; }
    }
}
