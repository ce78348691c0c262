namespace Ellemex.Framework.SmmBasics
{
   using System;
   using System.Collections.Generic;
   using System.Threading;
   using Ellemex.Framework.SmmBasics.Extensions;

   /// <summary>
   /// Base class for an object that can be handeled by a <see cref="TaskScheduler"/>
   /// </summary>
   public abstract class Task : IDisposable
   {
      /// <summary>
      /// Event for indicating task completion. Reports only on true completion, not if someone has aborted.
      /// Therefore, evaluate that the <see cref="IsAborted"/> flag is false to interpret it as regular completion.
      /// </summary>
      public event EventHandler<TaskCompletedEventArgs> Completed;

      /// <summary>
      /// The task completed ID
      /// </summary>
      private Atom taskCompletedId = Atom.Undefined;

      /// <summary>
      /// The task chunk ID
      /// </summary>
      private Atom taskChunkId = Atom.Undefined;

      /// <summary>
      /// The task priority
      /// </summary>
      private TaskPriority priority;

      /// <summary>
      /// Initializes a new instance of the <see cref="Task"/> class.
      /// </summary>
      /// <param name="priority">The priority.</param>
      protected Task(TaskPriority priority)
      {
         this.priority = priority;
         this.ChunkTimes = new List<TimeSpan>();
      }

      /// <summary>
      /// Gets the owner.
      /// </summary>
      /// <value>
      /// The owner.
      /// </value>
      public TaskScheduler Owner
      {
         get;
         internal set;
      }

      /// <summary>
      /// Gets the priority of this task.
      /// </summary>
      /// <value>
      /// The priority.
      /// </value>
      public TaskPriority Priority
      {
         get
         {
            return this.priority;
         }

         set
         {
            if (this.priority != value)
            {
               if (this.Owner != null)
               {
                  // The owner is told before the field changes, so while it reacts this.Priority
                  // still returns the old value.
                  this.Owner.ChangeTaskPriority(this, value);
               }

               this.priority = value; // if there is an owner, he had reacted on this priority change!
            }
         }
      }

      /// <summary>
      /// Gets a value indicating whether <see cref="Task.Abort"/> was called.
      /// </summary>
      /// <value><c>true</c> if this instance is aborted; otherwise, <c>false</c>.</value>
      public bool IsAborted
      {
         get;
         private set;
      }

      /// <summary>
      /// Gets a value indicating whether this instance is completed, that is, it returned false for <see cref="Task.ProcessChunk()"/>.
      /// </summary>
      /// <value><c>true</c> if this instance is completed; otherwise, <c>false</c>.</value>
      public bool IsCompleted
      {
         get;
         private set;
      }

      /// <summary>
      /// Gets a value indicating whether this instance has started; otherwise, <c>false</c>.
      /// </summary>
      /// <value><c>true</c> if this instance has started; otherwise, <c>false</c>.</value>
      public bool HasStarted
      {
         get;
         private set;
      }

      /// <summary>
      /// Gets the chunk times.
      /// </summary>
      /// <value>
      /// The chunk times.
      /// </value>
      public IList<TimeSpan> ChunkTimes
      {
         get;
         private set;
      }

      /// <summary>
      /// Aborts this task. 
      /// </summary>
      public virtual void Abort()
      {
         // Only sets the flag. A chunk that is already running finishes, and its request for more
         // work is then overridden.
         this.IsAborted = true;
      }

      /// <summary>
      /// Processes the chunk.
      /// </summary>
      /// <returns>If true, the task has more work to do. If false, the task has completed.</returns>
      internal virtual bool InternalProcessChunk()
      {
         // We must not deal with this task anymore if it has completed or was aborted. This is only an additional guard.
         if (this.IsAborted)
         {
            return false;
         }

         if (!this.HasStarted)
         {
            // call the task started event
            this.OnTaskStarted();
            // Set only after OnTaskStarted returns, so if the handler throws, the next chunk calls
            // it again.
            this.HasStarted = true;
         }

         bool hasMoreWork = this.ProcessChunk();

         if (hasMoreWork && this.IsAborted)
         {
            // The task has been aborted. Hence, we overwrite the reaction of the task about having more work to do.
            hasMoreWork = false;
         }

         return hasMoreWork;
      }

      /// <summary>
      /// Processes the chunk method of the Task class.
      /// </summary>
      /// <returns>
      /// Returns true if the chunk processing should be called again
      /// </returns>
      protected abstract bool ProcessChunk();

      /// <summary>
      /// Gets the the unique ID of this task.
      /// </summary>
      /// <value>
      /// The unique number identification of this task.
      /// </value>
      public virtual TaskId TaskId
      {
         get
         {
            // Subclasses override this; the base always reports Unknown.
            return TaskId.Unknown;
         }
      }

      /// <summary>
      /// Gets an object for triggering the end of the instance of this <see cref="Task"/> name.
      /// </summary>
      /// <value>
      /// The task completed ID.
      /// </value>
      public Atom TaskCompletedId
      {
         get
         {
            // Atom defines no == operator, so this compares references. It works because the field
            // starts as the shared Atom.Undefined instance.
            if (this.taskCompletedId == Atom.Undefined)
            {
               // The name comes from the runtime type, so all instances of one task type share the
               // atom; a class MyTask gives "MyTask_Completed".
               this.taskCompletedId = Atom.CreateFromAtomName(this.GetType().Name + "_Completed");
            }

            return this.taskCompletedId;
         }
      }

      /// <summary>
      /// Gets an object that has a unique name to transmit a chunk of the instanze of this <see cref="Task"/> to a client.
      /// </summary>
      public Atom TaskChunkId
      {
         get
         {
            if (this.taskChunkId == Atom.Undefined)
            {
               // Shared per task type in the same way, e.g. "MyTask_Chunk".
               this.taskChunkId = Atom.CreateFromAtomName(this.GetType().Name + "_Chunk");
            }

            return this.taskChunkId;
         }
      }

      /// <summary>
      /// Reports the "completion" completion of this task.
      /// </summary>
      internal void ReportTaskCompleted()
      {
         // OnTaskCompleted runs before the subscribers, and IsCompleted is set only after them, so
         // handlers still see it as false.
         this.OnTaskCompleted();

         // Swapping the delegate for null means handlers run at most once, even if two reports
         // race, and handlers added later are never called.
         EventHandler<TaskCompletedEventArgs> finished = Interlocked.Exchange(ref this.Completed, null); // do not call this again!
         if (finished != null)
         {
            finished(this, new TaskCompletedEventArgs(this));
         }

         this.IsCompleted = true;
      }

      /// <summary>
      /// Handler for this task when it's completed.
      /// </summary>
      protected virtual void OnTaskCompleted()
      {
      }

      /// <summary>
      /// Handler for this task when it's started.
      /// </summary>
      protected virtual void OnTaskStarted()
      {
      }

      /// <summary>
      /// Disposes this Task.
      /// </summary>
      public void Dispose()
      {
         // Release all unmanaged resources
         Dispose(true);
         // Prevent Finalize from finding garbage, since we've already been called.
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Free the resources of this object.
      /// </summary>
      /// <param name="disposing">true if called from user code.</param>
      protected virtual void Dispose(bool disposing)
      {
         if (!disposing)
         {
            // Reaching the finalizer means Dispose was not called. Only that is reported, and no
            // other state is touched.
            this.NotDisposedError();
            return;
         }

         // Clearing Owner stops later Priority changes from reaching the scheduler.
         this.Owner = null;
      }

      /// <summary>
      /// Finalizes an instance of the <see cref="Task" /> class.
      /// </summary>
      ~Task()
      {
         Dispose(false);
      }
   }
}
