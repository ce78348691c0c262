/*
 * Queues BaseTask instances and posts them to the local media library's task scheduler, normally
 * one at a time. A task is posted at once if it starts immediately or is the only active one.
 * Otherwise it waits in activeTasks until a task completes, and then the first task not yet posted
 * goes next. Started fires on the first processed chunk after an idle period, Finished when the
 * list empties or on Shutdown, and TaskStateChanged when a task is posted or completes. Every
 * access to activeTasks is made under taskLock.
 */
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmBasics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elnolin.Plugin.FaceScannerLib
{
    /// <summary>
    /// IsStarted is true when the task is posted to the scheduler and false when it completes.
    /// </summary>
    class TaskStateChangedEventArgs : EventArgs
    {
        public bool IsStarted { get; set; }
        public BaseTask Task { get; set; }
    }

    class TaskDispatcher
    {
        object taskLock = new object();
        /// <summary>
        /// Holds both posted and waiting tasks; a posted task stays listed until its Completed
        /// event removes it.
        /// </summary>
        List<BaseTask> activeTasks;
        /// <summary>
        /// Declared volatile because Task_Processed reads and writes it outside the lock.
        /// </summary>
        volatile bool isThereTaskRunning;


        public event EventHandler Started;
        public event EventHandler Finished;
        public event EventHandler<TaskStateChangedEventArgs> TaskStateChanged;
        public event EventHandler Stopped;

        public TaskDispatcher()
        {
            activeTasks = new List<BaseTask>();
        }

        /// <summary>
        /// When this is null, both add methods reject every task.
        /// </summary>
        internal static LibraryAdapter LibraryAdapter { get { return Ellemex.Framework.MediaLibrary.MediaLibraries.LocalLibrary; } }

        /// <summary>
        /// Returns false, and adds nothing, if a listed task of the same type has not been posted
        /// yet. For example, while task A of type X waits unposted, a new X is refused; once A is
        /// posted, a new X is accepted and queued behind it.
        /// </summary>
        public bool TryAddTaskWithCheck(BaseTask task)
        {
            if (task == null || LibraryAdapter == null)
            {
                return false;
            }
            if (task.ShouldStartImmediately)
            {
                InternalAddTask(task);
                return true;
            }
            bool isCanAdd = true;
            lock (taskLock)
            {
                isCanAdd = !activeTasks.Any(t => t.Type == task.Type && !t.IsPostToTaskScheduler);
            }
            if (isCanAdd)
            {
                InternalAddTask(task);
            }
            return isCanAdd;
        }

        /// <summary>
        /// Add task to execution.
        /// </summary>
        /// <param name="task"></param>
        public void AddTask(BaseTask task)
        {
            // Unlike TryAddTaskWithCheck, this queues any number of tasks of the same type.
            if (task == null || LibraryAdapter == null)
            {
                return;
            }
            InternalAddTask(task);
        }

        /// <summary>
        /// Completed is hooked before posting so that every listed task is removed when it ends. A
        /// count of 1 means the list was empty: adding A to an empty list posts it, and then adding
        /// B makes the count 2, so B waits.
        /// </summary>
        private void InternalAddTask(BaseTask task)
        {
            bool addToScheduler = false;
            lock (taskLock)
            {
                task.Completed += Task_Completed;
                activeTasks.Add(task);
                addToScheduler = task.ShouldStartImmediately || (activeTasks.Count == 1);
            }
            if (addToScheduler)
            {
                AddTaskToScheduler(task);
            }
        }

        /// <summary>
        /// Handler for task completed event. Create new tasks if required.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Task_Completed(object sender, TaskCompletedEventArgs e)
        {
            // Completed events for tasks that are not BaseTask are ignored.
            BaseTask task = e.Task as BaseTask;
            if (task != null)
            {
                task.Processed -= Task_Processed;
                task.Completed -= Task_Completed;

                var taskStateChanged = TaskStateChanged;
                if (taskStateChanged != null)
                {
                    taskStateChanged(null, new TaskStateChangedEventArgs { IsStarted = false, Task = task });
                }

                task.Dispose();
                BaseTask nextTask = null;
                lock (taskLock)
                {
                    // remove task from the queue only after all things are done
                    activeTasks.Remove(task);

                    if (activeTasks.Any())
                    {
                        // The first waiting task is taken in insertion order; tasks already
                        // posted, such as immediate ones still running, are skipped. If every
                        // remaining task is already posted, nothing new is posted and Finished
                        // waits for them.
                        nextTask = activeTasks.Where(item => !item.IsPostToTaskScheduler).FirstOrDefault();
                    }
                    else
                    {
                        isThereTaskRunning = false;

                        var h = this.Finished;
                        if (h != null)
                        {
                            h(this, EventArgs.Empty);
                        }
                    }
                }

                // Posting happens outside the lock, as it does in InternalAddTask.
                if (nextTask != null)
                {
                    //next task
                    AddTaskToScheduler(nextTask);
                }
            }
        }

        /// <summary>
        /// The flag is set and Processed hooked before Add, so the next-task search skips this task
        /// and its first chunk can raise Started.
        /// </summary>
        private void AddTaskToScheduler(BaseTask task)
        {
            var taskStateChanged = TaskStateChanged;
            if (taskStateChanged != null)
            {
                taskStateChanged(null, new TaskStateChangedEventArgs { IsStarted = true, Task = task });
            }

            task.IsPostToTaskScheduler = true;
            task.Processed += Task_Processed;
            LibraryAdapter.TaskScheduler.Add(task);
        }

        /// <summary>
        /// Handler for task running event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Task_Processed(object sender, EventArgs e)
        {
            // Started is raised once per busy period, because Finished paths reset the flag to
            // false and this handler sets it to true after the first chunk.
            if (!isThereTaskRunning)
            {
                lock (taskLock)
                {
                    var h = Started;
                    if (h != null)
                    {
                        h(this, EventArgs.Empty);
                    }
                }
            }

            isThereTaskRunning = true;
        }

        /// <summary>
        /// Each task is unhooked before Stop, Abort and Dispose, so a later Completed from it does
        /// not reach Task_Completed. Finished fires even if nothing was active, and Stopped is
        /// raised after the lock is released.
        /// </summary>
        internal void Shutdown()
        {
            lock (taskLock)
            {
                if (activeTasks != null)
                {
                    foreach (var task in activeTasks)
                    {
                        task.Processed -= Task_Processed;
                        task.Completed -= Task_Completed;
                        task.Stop();
                        task.Abort();
                        task.Dispose();
                    }
                    activeTasks.Clear();
                }
                isThereTaskRunning = false;

                var h = Finished;
                if (h != null)
                {
                    h(this, EventArgs.Empty);
                }
            }

            var stoppedHandler = Stopped;
            if (stoppedHandler != null)
            {
                stoppedHandler(this, EventArgs.Empty);
            }
        }
    }
}
