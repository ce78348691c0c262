using System;
using System.Collections.Generic;
using System.Linq;

namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// Holds pending tasks in one list per priority, ordered by TaskPriorityComparer, and each
    /// internal member runs under one lock. Peek4Run hands out the first task without removing it
    /// and records it as running, so RemoveIfNotRunning leaves that task in place until Remove is
    /// called for it.
    /// </summary>
    internal class TaskList
    {
        private object sync = new object();
        private SortedList<TaskPriority, List<Task>> priorityQueues = new SortedList<TaskPriority, List<Task>>(new TaskPriorityComparer());
        private Task runningTask;

        #region Connector

        internal void Add(Task task)
        {
            lock (sync)
            {
                // Appends to the tail, so tasks of equal priority are handed out first-in
                // first-out.
                GetPriorityQueue(task.Priority).Add(task);
            }
        }

        internal void PushIn(Task task)
        {
            lock (sync)
            {
                // Puts the task at the head of its bucket, ahead of earlier tasks of the same
                // priority.
                GetPriorityQueue(task.Priority).Insert(0, task);
            }
        }

        internal bool Remove(Task task)
        {
            lock (sync)
            {
                if (task == runningTask)
                {
                    runningTask = null;
                }
                return GetPriorityQueue(task.Priority).Remove(task);
            }
        }

        internal bool ChangeTaskPriority(Task task, TaskPriority newPriority)
        {
            lock (sync)
            {
                // Buckets are found through task.Priority. This method moves list membership but
                // does not set that property, so a later Remove looks in the bucket that the
                // property names.
                if (task.Priority != newPriority && GetPriorityQueue(task.Priority).Remove(task))
                {
                    GetPriorityQueue(newPriority).Add(task);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        internal bool Peek4Run(out Task task)
        {
            lock (sync)
            {
                // Takes the first task of the first non-empty bucket in comparer order; an empty
                // list gives null, which also clears runningTask.
                task = Tasks.FirstOrDefault();
                runningTask = task;
                return task != null;
            }
        }

        internal bool RemoveIfNotRunning(Task task)
        {
            bool ret = false;
            lock (sync)
            {
                if (task != runningTask)
                {
                    // Remove takes the same lock again, which Monitor allows on the same thread.
                    ret = Remove(task);
                }
            }
            return ret;
        }

        internal int Count
        {
            get
            {
                lock (sync)
                {
                    // Empty buckets are kept after removal and add zero to the sum.
                    return priorityQueues.Sum(queue => queue.Value.Count);
                }
            }
        }
        #endregion Connector

        private IEnumerable<Task> Tasks
        {
            get
            {
                foreach (var priorityQueue in priorityQueues.Values)
                {
                    foreach (var task in priorityQueue)
                    {
                        yield return task;
                    }
                }
            }
        }

        private List<Task> GetPriorityQueue(TaskPriority priority)
        {
            List<Task> priorityQueue = null;
            if (!priorityQueues.TryGetValue(priority, out priorityQueue))
            {
                priorityQueue = new List<Task>();
                // Lookups create buckets, so even removing a task of a priority never added leaves
                // an empty list behind.
                priorityQueues.Add(priority, priorityQueue);
            }
            return priorityQueue;
        }

        public void Shutdown()
        {
            // Disposes tasks without removing them from their buckets.
            foreach (var task in Tasks)
            {
                task.Dispose();
            }
        }
    }
}
