using System.Threading;

namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// TaskScheduler needs a Task to mark the content-block with start and end.
    /// </summary>
    internal class SuspendHelperTask : Task
    {
        public SuspendHelperTask(TaskScheduler owner, TaskPriority threshold)
            : base(threshold)
        {
            Owner = owner;
        }

        /// <summary>
        /// Sleeps in 100 ms steps and keeps the scheduler busy on this priority until it is
        /// aborted.
        /// </summary>
        protected override bool ProcessChunk()
        {
            Thread.Sleep(100);
            return !IsAborted;
        }
    }
}
