using System;
using System.Diagnostics;
using System.Threading;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// Runs the added tasks chunk by chunk on one background thread. Before each chunk the task
    /// with the highest priority is chosen (FIFO within a priority), so a task added with a
    /// higher priority runs before the rest of a lower one. A task that has no more work, or was
    /// aborted, is removed and reported as completed on the same thread that ran its chunks
    /// (a <see cref="MutexTask"/> releases its mutex there).
    /// </summary>
    public class TaskScheduler
    {
        private readonly TaskList tasks = new TaskList();
        private readonly AutoResetEvent workAvailable = new AutoResetEvent(false);
        private readonly Thread worker;
        private volatile bool isShutdown;

        /// <summary>
        /// Raised on the scheduler thread after the task's own Completed handlers.
        /// </summary>
        public event EventHandler<TaskCompletedEventArgs> TaskCompleted;

        public TaskScheduler()
        {
            worker = new Thread(Run);
            worker.IsBackground = true;
            worker.Name = "SmmTaskScheduler";
            worker.Start();
        }

        public void Add(Task task)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            task.Owner = this;
            tasks.Add(task);
            workAvailable.Set();
        }

        /// <summary>
        /// Aborts the task; the scheduler thread takes it out and reports it as completed.
        /// </summary>
        public void Remove(Task task)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            task.Abort();
            workAvailable.Set();
        }

        internal void ChangeTaskPriority(Task task, TaskPriority newPriority)
        {
            tasks.ChangeTaskPriority(task, newPriority);
            workAvailable.Set();
        }

        /// <summary>
        /// Stops the scheduler thread after its current chunk and disposes the tasks not yet run
        /// to their end.
        /// </summary>
        public void Shutdown()
        {
            isShutdown = true;
            workAvailable.Set();
            if (Thread.CurrentThread != worker)
            {
                worker.Join();
            }
            tasks.Shutdown();
        }

        private void Run()
        {
            while (!isShutdown)
            {
                Task task;
                if (!tasks.Peek4Run(out task))
                {
                    workAvailable.WaitOne();
                    continue;
                }

                bool hasMoreWork;
                var stopwatch = Stopwatch.StartNew();
                try
                {
                    hasMoreWork = task.InternalProcessChunk();
                }
                catch (Exception ex)
                {
                    // A failing task ends here; the thread goes on with the others.
                    Logger.Error(ex.ToString());
                    hasMoreWork = false;
                }
                task.ChunkTimes.Add(stopwatch.Elapsed);

                if (!hasMoreWork)
                {
                    tasks.Remove(task);
                    try
                    {
                        task.ReportTaskCompleted();

                        var taskCompleted = TaskCompleted;
                        if (taskCompleted != null)
                        {
                            taskCompleted(this, new TaskCompletedEventArgs(task));
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex.ToString());
                    }
                }
            }
        }
    }
}
