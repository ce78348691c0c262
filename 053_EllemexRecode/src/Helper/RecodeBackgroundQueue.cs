using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using Ellemex.Recode.ViewModels;
using System.Windows;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// Runs queued actions one after another on a background thread.
    /// </summary>
    public class RecodeBackgroundQueue : IDisposable
    {
        /// <summary>
        /// Written only by the worker thread, read without the lock by Wait.
        /// </summary>
        public bool IsTaskRunning { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecodeBackgroundQueue"/> class.
        /// </summary>
        public RecodeBackgroundQueue()
        {
            // The creating thread's dispatcher is used to reach the UI, so the queue should be
            // built on the UI thread.
            this._dispatcher = Dispatcher.CurrentDispatcher;

            // A single foreground thread runs tasks strictly in order; it keeps the process alive
            // until Dispose queues the stop marker.
            this._thread = new Thread(this.ThreadProc);
            this._thread.Priority = ThreadPriority.Highest;
            this._thread.Start();
        }

        private void ThreadProc()
        {
            while (true)
            {
                RecodeBackgroundQueue.Task task = null;

                lock (this._locker)
                {
                    // Loops on the condition, so a wakeup with an empty queue just waits again.
                    while (this._taskQueue.Count == 0)
                    {
                        Monitor.Wait(this._locker);
                    }

                    task = this._taskQueue.Dequeue();
                } // lock( this._locker )

                // A null entry is the stop marker from Dispose; tasks queued ahead of it run
                // first.
                if (task == null)
                {
                    return;
                }

                // Set outside the lock, so between dequeue and this line a task is neither pending
                // nor running.
                this.IsTaskRunning = true;
                // An exception thrown by the action is traced so the worker thread keeps running.
                try
                {
                    task.Run(this._dispatcher);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.ToString());
                }
                finally
                {
                    this.IsTaskRunning = false;
                }

            } // while( true )
        }

        /// <summary>
        /// Retrieves the number of pending tasks left in the queue.
        /// </summary>
        public int PendingTasks
        {
            get
            {
                int count = 0;
                lock (this._locker)
                {
                    count = this._taskQueue.Count;
                }
                return count;
            }
        }

        /// <summary>
        /// Defines the parameters for the wait indicator to be shown
        /// during background task processing to provide user feedback.
        /// </summary>
        public class TaskParams
        {
            public TaskParams()
            { }

            public bool ShowWaitIndicator { get; set; }

            public int WaitIndicatorDelay { get; set; }

            public bool DisableMainView { get; set; }
        }

        /// <summary>
        /// Adds an action to the queue.
        /// </summary>
        public void AddTask(Action action, TaskParams tp)
        {
            // when the app is closing we exectute all remaining tasks in place
            if (!Locator.Instance.MasterVM.IsAppClosing)
            {
                lock (this._locker)
                {
                    this._taskQueue.Enqueue(new RecodeBackgroundQueue.Task(action, tp));
                    Monitor.Pulse(this._locker);
                }
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Waits until all remaining pending tasks are finished.
        /// </summary>
        public void Wait()
        {
            // Polls every 250 ms; checks pending before running to narrow, not close, the gap
            // between dequeue and run.
            while (PendingTasks > 0 || IsTaskRunning)
            {
                Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Stops the background thread.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Stops the background thread after the pending tasks have run.
        /// </summary>
        protected virtual void Dispose(bool releaseManagedResources)
        {
            if (this._isDisposed)
            {
                return;
            }

            if (releaseManagedResources)
            {
                if (this._thread != null)
                {
                    lock (this._locker)
                    {
                        // The null marker goes to the back, so every task already queued runs
                        // before the thread ends.
                        this._taskQueue.Enqueue(null);
                        Monitor.Pulse(this._locker);
                    }

                    // Blocks until the queued tasks finish; calling this from a task on the worker
                    // would never return.
                    this._thread.Join();
                    this._thread = null;
                }
            } // if( releaseManagedResources )

            this._isDisposed = true;
        }

        /// <summary>
        /// Private class for queue tasks.
        /// </summary>
        private class Task
        {
            #region Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="Task"/> class.
            /// </summary>
            /// <param name="action">The action.</param>
            public Task(Action action, TaskParams tp)
            {
                this.Action = action;
                this.Params = tp;
            }

            #endregion

            #region properties

            /// <summary>
            /// Gets the task action.
            /// </summary>
            public Action Action { get; private set; }


            /// <summary>
            /// Gets the wait indicator parameters.
            /// </summary>
            public TaskParams Params { get; private set; }

            #endregion

            #region methods

            /// <summary>
            /// Invokes the action of the task.
            /// </summary>
            public void Run(Dispatcher dispatcher)
            {
                if (this.Params.DisableMainView)
                {
                    DispatcherHelper.InvokeAccessAction(dispatcher,
                                                        () => Locator.Instance.MasterVM.EnableMainView = false);
                }

                Timer t = null;
                // Cleared after the action so a timer firing late does not show the indicator for
                // a finished task.
                bool showWaitIndicator = true;

                if (this.Params.ShowWaitIndicator)
                {
                    if (this.Params.WaitIndicatorDelay > 0)
                    {
                        // One shot timer, period -1: the indicator appears only if the action
                        // outlasts the delay, e.g. 500 ms.
                        t = new Timer((o) =>
                        {
                            if (showWaitIndicator)
                            {
                                DispatcherHelper.InvokeAccessAction(dispatcher,
                                                                    () => Locator.Instance.MasterVM.ShowWaitIndicator = true);
                            }
                        }, null, this.Params.WaitIndicatorDelay, -1);
                    }
                    else
                    {
                        DispatcherHelper.InvokeAccessAction(dispatcher,
                                                            () => Locator.Instance.MasterVM.ShowWaitIndicator = true);
                    }
                }

                try
                {
                    this.Action();
                }
                finally
                {
                    showWaitIndicator = false;

                    if (t != null)
                    {
                        // A callback already running may still post the show request after this; the
                        // hide below is posted afterwards.
                        t.Dispose();
                    }

                    // Hide is always sent when the indicator was requested, even if the delay ran out
                    // unused.
                    if (this.Params.ShowWaitIndicator)
                    {
                        DispatcherHelper.InvokeAccessAction(dispatcher,
                                                            () => Locator.Instance.MasterVM.ShowWaitIndicator = false);
                    }

                    // The main view is re-enabled only after the action ends.
                    if (this.Params.DisableMainView)
                    {
                        DispatcherHelper.InvokeAccessAction(dispatcher,
                                                            () => Locator.Instance.MasterVM.EnableMainView = true);
                    }
                }
            }

            #endregion
        }

        private object _locker = new object();
        private System.Collections.Generic.Queue<RecodeBackgroundQueue.Task> _taskQueue = new System.Collections.Generic.Queue<RecodeBackgroundQueue.Task>();
        private Dispatcher _dispatcher;

        private Thread _thread;
        private bool _isDisposed;
    }
}
