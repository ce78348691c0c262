using System;

namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// Tells which <see cref="Task"/> has finished, either by completing its work or after it was
    /// aborted (check <see cref="SmmBasics.Task.IsAborted"/>).
    /// </summary>
    public class TaskCompletedEventArgs : EventArgs
    {
        public TaskCompletedEventArgs(Task task)
        {
            Task = task;
        }

        public Task Task
        {
            get;
            private set;
        }
    }
}
