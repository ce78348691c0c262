using System;
using System.Collections.ObjectModel;
using Ellemex.Framework.SmmBasics;

namespace Elnolin.IndexingManager
{
	/// <summary>
	/// Event data given to indexing state change handlers: the processed task plus the active
	/// tasks.
	/// </summary>
	public class IndexingStateChangeEventArgs : EventArgs
	{
		public IndexingStateChangeEventArgs(Task processedTask, ReadOnlyCollection<Task> activeTasks)
		{
			ProcessedTask = processedTask;
			ActiveTasks = activeTasks;
		}

		public ReadOnlyCollection<Task> ActiveTasks{get; private set;}
		public Task ProcessedTask{get; private set;}
	}
}
