namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// Connected to a <see cref="Task"/>, on which TaskScheduler is idle.
    /// </summary>
    public class SuspendHandle
    {
        internal SuspendHandle()
        {
        }

        /// <summary>
        /// Threshold is copied from the task's priority when the handle is created.
        /// </summary>
        internal SuspendHandle(TaskScheduler owner, Task task)
        {
            Owner = owner;
            Task = task;
            Threshold = task.Priority;
        }

        /// <summary>
        /// Connected to a <see cref="Task"/>, on which TaskScheduler is idle.
        /// </summary>
        internal Task Task
        {
            get;
            private set;
        }

        public TaskPriority Threshold
        {
            get;
            private set;
        }

        public TaskScheduler Owner
        {
            get;
            private set;
        }
    }
}
