namespace Ellemex.Framework.SmmBasics
{
   using System;
   using System.Threading;
   using Ellemex.Framework.SmmContracts;

   /// <summary>
   /// A <see cref="MutexTask"/> is similar to a <see cref="Task"/>, but uses global <see cref="Mutex"/> locks
   /// to synchronize the work of different instances of task objects.
   /// Since this <see cref="Task"/> is suitable to be used in connection with a local <see cref="TaskScheduler"/>,
   /// it is interesting to combine it with a global <see cref="P2PTaskCoordinator"/>.
   /// Since a <see cref="Task"/> class is rather simple and specific, this <see cref="MutexTask"/> is abstract.
   /// </summary>
   public abstract class MutexTask : Task
   {
      /// <summary>
      /// The waiting chunk in milliseconds
      /// </summary>
      private const int waitingChunkInMilliseconds = 50; // this is the updating distance.

      /// <summary>
      /// Number of waiting chunks
      /// </summary>
      private int waitCounter;

      /// <summary>
      /// While waiting for results, the keepAliveTimeot is reset to zero, if this flag is true.
      /// </summary>
      private bool reactOnSelf;

      /// <summary>
      /// The number locks this task issued. Should be either 0 for waiting for the global mutex, or 1 for the actually doing worrk.
      /// </summary>
      private int numLocks;

      /// <summary>
      /// This is the current id. The first one will serve, the others will be ignored.
      /// </summary>
      private string globalLockId;

      /// <summary>
      /// This global mutex is to hold the process in question.
      /// </summary>
      private Mutex globalMutex;

      /// <summary>
      /// This is the message to end it.
      /// </summary>
      private SimpleIpcMessage finishMessage;

      /// <summary>
      /// This message keeps the task alive.
      /// </summary>
      private SimpleIpcMessage keepAliveMessage;

      /// <summary>
      /// The maximal timeout a message can stay.
      /// </summary>
      private TimeSpan timeout;

      /// <summary>
      /// The start time.
      /// </summary>
      private DateTime startTime = DateTime.MinValue;

      /// <summary>
      /// Initializes a new instance of the <see cref="MutexTask"/> class.
      /// </summary>
      /// <param name="priority">The priority.</param>
      /// <param name="ipc">The ipc.</param>
      /// <param name="finishMessage">The finish message.</param>
      /// <param name="keepAliveMessage">The keep alive message.</param>
      /// <param name="mutexNamePart">Name of the mutex name part.</param>
      /// <param name="timeoutInMilliseconds">The timeout in milliseconds.</param>
      /// <param name="reactOnSelf">if set to <c>true</c> [react on self].</param>
      protected MutexTask(TaskPriority priority, ISimpleIpc ipc, SimpleIpcMessage finishMessage, SimpleIpcMessage keepAliveMessage, string mutexNamePart = "MutexTask", int timeoutInMilliseconds = 20000, bool reactOnSelf = false)
         : base(priority)
      {
         // All tasks built with the same mutexNamePart, in any process, share one named mutex, so
         // only one of them runs its chunks at a time.
         this.reactOnSelf = reactOnSelf;

         // this is the constant part of the global lock Id of this instance of task.
         this.globalLockId = mutexNamePart + "-89843925-40E1-4659-96C0-D69BC";
         this.globalMutex = new Mutex(false, this.globalLockId);

         // first one to try to access this, will serve, the others will pass.
         this.finishMessage = finishMessage;
         this.keepAliveMessage = keepAliveMessage;
         // The default of 20000 ms allows 20 seconds without keep-alive messages before the task
         // stops.
         this.timeout = new TimeSpan(0, 0, 0, 0, timeoutInMilliseconds);

         this.Ipc = ipc;
         // Unsubscribed in SelfCompleted; until then Ipc holds a reference to this task through
         // the handler.
         this.Ipc.MessageReceived += this.IpcMessageHandler;
         this.Completed += this.SelfCompleted;
      }

      /// <summary>
      /// Gets or sets the ipc.
      /// </summary>
      /// <value>
      /// The ipc.
      /// </value>
      protected ISimpleIpc Ipc
      {
         get;
         set;
      }

      /// <summary>
      /// Gets the rest time.
      /// </summary>
      public TimeSpan RestTime
      {
         get
         {
            // The clock starts on the first read, not at construction, so time spent queued before
            // the first chunk does not count.
            if (this.startTime == DateTime.MinValue)
            {
               this.startTime = DateTime.Now;
            }

            // Negative once the timeout has passed. Example: a 20 s timeout with the last reset 25
            // s ago gives -5 s.
            return this.timeout - (DateTime.Now - this.startTime);
         }
      }

      /// <summary>
      /// Processes this chunk here.
      /// </summary>
      /// <returns>If true, the task has more work to do.</returns>
      internal override bool InternalProcessChunk()
      {
         // This replaces the base implementation, so OnTaskStarted and HasStarted are not used
         // here. Abort or timeout ends the task without taking the lock.
         bool hasMoreWork = !this.IsAborted && !this.IsTimeout;

         if (hasMoreWork)
         {
            // TryLock runs on every chunk. Once the recursive mutex is held, each call acquires it
            // again and raises numLocks, and Unlock balances this.
            if (this.TryLock())
            {
               hasMoreWork = this.ProcessChunk();
            }
            else
            {
               // Broadcasts on the first failed try and then on every 20th. With 50 ms waits, that
               // is at most about once a second.
               if (this.waitCounter++ % 20 == 0)
               {
                  // We make the request by braodcast, because we at the moment do not know anything about the server.
                  this.Ipc.Broadcast(SimpleIpcMessage.MutexStillAlive);
               }

               // Waiting counts as more work, so the scheduler keeps calling this task.
               hasMoreWork = true;
            }
         }

         return hasMoreWork;
      }

      /// <summary>
      /// Handler for the completed event.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="eventArguments">The <see cref="TaskCompletedEventArgs"/> instance containing the event data.</param>
      private void SelfCompleted(object sender, TaskCompletedEventArgs eventArguments)
      {
         if (sender == this)
         {
            // ReleaseMutex must run on the thread that acquired the mutex, so completion has to be
            // reported on the thread that ran the chunks.
            this.Unlock();
            this.Ipc.MessageReceived -= this.IpcMessageHandler;
         }
      }

      /// <summary>
      /// This method handles Ipc messages
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="eventArguments">The event arguments.</param>
      private void IpcMessageHandler(object sender, ISimpleIpcEventArgs eventArguments)
      {
         if (eventArguments.Message == this.finishMessage)
         {
            // There is no sender check, so a finish message from any sender, this process
            // included, aborts the task.
            this.Abort();
            return;
         }

         if (eventArguments.Message == this.keepAliveMessage)
         {
            // Keep-alive messages from other senders restart the timeout. The task's own messages
            // do so only when reactOnSelf is set.
            if (this.reactOnSelf || eventArguments.SenderId != Ipc.SenderId)
            {
               this.startTime = DateTime.Now;
            }
         }
      }

      /// <summary>
      /// Returns true if we have recieved no mutex requests and therefore task should be aborted.
      /// </summary>
      private bool IsTimeout
      {
         get
         {
            if (this.startTime == DateTime.MinValue)
            {
               // Same lazy start as RestTime, so whichever is read first starts the clock.
               this.startTime = DateTime.Now;
            }

            bool val = this.RestTime < TimeSpan.Zero;
            return val;
         }
      }

      /// <summary>
      /// Tries to lock.
      /// </summary>
      /// <returns><c>true</c> if the global mutex was acquired; otherwise, <c>false</c>.</returns>
      internal bool TryLock()
      {
         bool val = false;
         try
         {
            // Waits at most 50 ms, so a blocked task holds up the scheduler only briefly.
            val = this.globalMutex.WaitOne(MutexTask.waitingChunkInMilliseconds);
         }
         catch (AbandonedMutexException)
         {
            // An abandoned mutex means its previous holder ended without releasing it. The handle
            // is reopened by name and the wait retried once. The abandoned wait already owns the
            // mutex, so that ownership is released first and only the retried wait is counted.
            this.globalMutex.ReleaseMutex();
            this.globalMutex.Dispose();
            this.globalMutex = new Mutex(false, this.globalLockId);
            val = this.globalMutex.WaitOne(MutexTask.waitingChunkInMilliseconds);
         }

         if (val)
         {
            // Counted per successful wait, because each one needs a matching ReleaseMutex.
            this.numLocks++;
         }

         return val;
      }

      /// <summary>
      /// Unlocks the mutex.
      /// </summary>
      internal void Unlock()
      {
         while (this.numLocks > 0)
         {
            this.globalMutex.ReleaseMutex();
            this.numLocks--;
         }
      }
   }

   /// <summary>
   /// A workerTask test class for testing
   /// </summary>
   public sealed class BlockingTask : MutexTask
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="BlockingTask"/> class.
      /// </summary>
      /// <param name="priority">The priority.</param>
      /// <param name="ipc">The ipc.</param>
      /// <param name="finishMessage">The finish message.</param>
      /// <param name="keepAliveMessage">The keep alive message.</param>
      /// <param name="mutexNamePart">Name of the mutex name part.</param>
      /// <param name="timeoutInMilliseconds">The timeout in milliseconds.</param>
      public BlockingTask(TaskPriority priority, ISimpleIpc ipc, SimpleIpcMessage finishMessage, SimpleIpcMessage keepAliveMessage, string mutexNamePart = "BlockingTask", int timeoutInMilliseconds = 20000, bool reactOnSelf = false)
         : base(priority, ipc, finishMessage, keepAliveMessage, mutexNamePart, timeoutInMilliseconds, reactOnSelf)
      {
      }

      /// <summary>
      /// Simulate blocking
      /// </summary>
      /// <returns>Always true.</returns>
      protected override bool ProcessChunk()
      {
         // Holds the shared mutex and never finishes by itself. It ends only through abort, the
         // finish message or the timeout.
         Thread.Sleep(50);
         return true;
      }
   }
}
