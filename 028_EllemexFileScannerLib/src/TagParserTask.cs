using System;
using System.Collections.Generic;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmBasics;
using Ellemex.MediaLibrary;

namespace Ellemex.FileScannerLib
{
	/// <summary>
	/// Base class for tag parsing. It runs ActiveStep once for each chunk until a step sets it to
	/// null.
	/// </summary>
	public abstract class TagParserTask : ScanningTask
	{
		/// <summary>
		/// The currently/next active parsing step.
		/// If set to null, the tagparser task will stop.
		/// </summary>
		protected Action ActiveStep { get; set; }

		protected TagParserTask(TaskPriority taskPriority)
			: base(taskPriority, MediaLibraries.LocalLibrary, null, null)
		{
			// The first step is the query, so a new task starts by looking for unparsed files.
			ActiveStep = QueryForUnparsedFiles;
		}

		#region ProcessChunk

		protected override bool ProcessChunk()
		{
			if (ActiveStep != null)
				ActiveStep();
			return ActiveStep != null;
		}

		protected virtual void QueryForUnparsedFiles()
		{
		}

		protected virtual void ProcessFilesByGroup()
		{
		}
		#endregion // ProcessChunk

		#region Dispose

		/// <summary>
		/// Release the resources used by the object.
		/// </summary>
		/// <param name="disposing">Indicates whether this method is called by Dispose.</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#endregion // Dispose

		#region TaskCompleted

		/// <summary>
		/// Used to handle the completion of task
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public virtual void TaskCompleted(object sender, TaskCompletedEventArgs e)
		{
			if (e == null || e.Task == null) return;

			Task task = e.Task;
			// The handler unsubscribes before the task is removed from ActiveTasks, so it runs at
			// most once for each task.
			task.Completed -= TaskCompleted;

			// ActiveTasks is shared, so removal happens under its lock.
			lock (FolderTagExtensions.ActiveTasks)
			{
				FolderTagExtensions.ActiveTasks.Remove(task);
			}
		}

		#endregion // TaskCompleted
	}
}
