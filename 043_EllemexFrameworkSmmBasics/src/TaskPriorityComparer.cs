using System.Collections.Generic;

namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// Orders priorities from the highest value down, so a sorted list of priority queues is
    /// visited from the most urgent tasks to the least urgent ones.
    /// </summary>
    internal class TaskPriorityComparer : IComparer<TaskPriority>
    {
        public int Compare(TaskPriority x, TaskPriority y)
        {
            return ((int)y).CompareTo((int)x);
        }
    }
}
