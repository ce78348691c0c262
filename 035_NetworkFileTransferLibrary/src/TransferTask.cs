using System;

namespace NetworkFileTransferLibrary
{
    /// <summary>
    /// Base class of all task type.
    /// </summary>
    public abstract class TransferTask : IDisposable
    {
        #region Event define section
        /// <summary>
        /// Raised when task starting.
        /// </summary>
        public event EventHandler<EventArgs> Starting;

        /// <summary>
        /// Raised when task state transfered.
        /// </summary>
        public event EventHandler<TaskStateChangedEventArgs> StateChanged;

        /// <summary>
        /// Raised when a task transfer progress changed.
        /// </summary>
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// Raised when a task content size changed.
        /// </summary>
        public event EventHandler<EventArgs> ContentSizeChanged;

        /// <summary>
        /// Raised when a task completed.
        /// </summary>
        public event EventHandler<TaskCompletedEventArgs> Completed;
        #endregion

        #region Property define section
        /// <summary>
        /// This task's unique id.
        /// </summary>
        public string TaskId { get; private set; }

        /// <summary>
        /// Task parameter.
        /// </summary>
        public TaskParameter Parameter { get; private set; }

        /// <summary>
        /// Task state.
        /// </summary>
        public TaskState State
        {
            get
            {
                return state;
            }

            // StateChanged is raised only on a real change. Assigning the current state does
            // nothing.
            internal set
            {
                if (state != value)
                {
                    TaskState oldState = state;
                    state = value;
                    OnStateChanged(oldState, value);
                }
            }
        }

        public long ContentSize
        {
            get
            {
                return contentSize;
            }
            // As with State, ContentSizeChanged is raised only when the size really changes.
            internal set
            {
                if (contentSize != value)
                {
                    contentSize = value;
                    OnContentSizeChanged();
                }
            }
        }

        public long DownloadedSize { get; protected set; }

        /// <summary>
        /// Save full time consumed but not time from last start to complete/pause
        /// </summary>
        public TimeSpan ConsumedTime { get; protected set; }

        public TaskProtocol Protocol { get; protected set; }

        public int FailedConnectionTimes { get; protected set; }

        public string TargetFilePath { get; protected set; }
        #endregion

        #region Function section
        /// <summary>
        /// Start or continue a task.
        /// </summary>
        public void Start()
        {
            // A Finished task is left alone. Any other state, including InProgress, raises
            // Starting again and calls DoStart. Starting fires before State changes, so handlers
            // still see the old state.
            if (State != TaskState.Finished)
            {
                // Fire a OnStarting event before DoStart().
                OnStarting();
                State = TaskState.InProgress;
                DoStart();
            }
        }

        /// <summary>
        /// Restart a task.
        /// </summary>
        public void Restart()
        {
            // An InProgress task is treated as a retry and raises no Starting event. Unlike Start,
            // this also runs on a Finished task.
            if (State != TaskState.InProgress)
            {
                // Fire a OnStarting event if restart, else Retry, no event.
                OnStarting();
            }
            State = TaskState.InProgress;
            DoRestart();
        }


        /// <summary>
        /// Try to start(continue) a task.
        /// </summary>
        /// <returns>Return true if transfer thread running, false if transfer thread overload.</returns>
        public bool TryStart()
        {
            // The old state is kept so that an overload failure in DoStart can roll back. The
            // rollback raises StateChanged a second time, back to the old value. Other exceptions
            // propagate and leave the task InProgress.
            TaskState oldState = State;
            try
            {
                this.Start();
                return true;
            }
            catch (Exceptions.NetworkFileTransferOverloadException)
            {
                State = oldState;
                return false;
            }
        }

        /// <summary>
        /// Try to restart a task.
        /// </summary>
        /// <returns>
        /// Return true if transfer thread running, false if transfer thread overload.
        /// </returns>
        public bool TryRestart()
        {
            TaskState oldState = State;
            try
            {
                Restart();
                return true;
            }
            catch (Exceptions.NetworkFileTransferOverloadException)
            {
                State = oldState;
                return false;
            }
        }
        #endregion

        #region Private section
        private void OnStarting()
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot cause a NullReferenceException.
            var tmpEvents = Starting;

            if (tmpEvents != null)
            {
                tmpEvents(this, new EventArgs());
            }
        }

        private void OnContentSizeChanged()
        {
            var tmpEvents = ContentSizeChanged;

            if (tmpEvents != null)
            {
                tmpEvents(this, new EventArgs());
            }
        }

        private void OnStateChanged(TaskState oldState, TaskState newState)
        {
            var tmpEvents = StateChanged;
            if (tmpEvents != null)
            {
                tmpEvents(this, new TaskStateChangedEventArgs(Parameter, oldState, newState));
            }
        }

        protected void ReportProgressChanged(ProgressInfo progress)
        {
            var tmpEvents = this.ProgressChanged;

            if (tmpEvents != null)
            {
                tmpEvents(this, new ProgressChangedEventArgs(Parameter, progress));
            }
        }

        protected void ReportCompleted(TaskCompletedCode code)
        {
            var tmpEvents = this.Completed;

            if (tmpEvents != null)
            {
                tmpEvents(this, new TaskCompletedEventArgs(Parameter, code));
            }
        }

        private TaskState state;

        private long contentSize;
        #endregion

        #region Abstract function section
        /// <summary>
        /// Pause a task.
        /// </summary>
        public abstract bool Pause();

        /// <summary>
        /// Stop a task.
        /// </summary>
        public abstract void Stop();

        public abstract void Terminate();

        protected abstract void DoStart();

        protected abstract void DoRestart();
        #endregion

        #region Construct section
        /// <summary>
        /// The state field already defaults to NotStarted (0), so this assignment raises no
        /// StateChanged. Each new task gets a fresh GUID as its id.
        /// </summary>
        protected TransferTask(TaskParameter parameter)
        {
            this.Parameter = parameter;
            State = TaskState.NotStarted;
            ConsumedTime = TimeSpan.FromSeconds(0);
            TaskId = Guid.NewGuid().ToString();
        }

        protected TransferTask(Helper.ConfigFile config)
        {
            if (config == null)
            {
                throw new ArgumentNullException("config");
            }

            // Tag, paths and cookie are read outside the try block. If one of these keys is
            // missing or empty, IniStream throws and the exception leaves the constructor.
            this.Parameter = new TaskParameter 
            {
                Tag = config.Tag, 
                LocalPath = config.LocalPath, 
                ServerPath = config.ServerPath,
                Cookies = config.Cookie
            };
            this.TaskId = config.Id;

            // If the infomations in config file are not completed, then a completed data transfer task is not suitable for this config
            // Let the transfer task do GetInformation
            try
            {
                // Any bad value from here on resets the progress fields below. Title keeps
                // whatever was assigned before the failure, so it can be null.
                this.Parameter.Description = config.Description;
                this.Parameter.Title = config.Title;
                this.State = config.GetState();
                this.ConsumedTime = config.GetConsumedTime();
                this.ContentSize = config.GetContentSize();
                this.DownloadedSize = config.GetDownloadedSize();
                this.Protocol = config.GetProtocol();
            }
            catch (NetworkFileTransferLibrary.Exceptions.NetworkFileTransferFormatException)
            {
                this.Parameter.Description = null;
                this.State = TaskState.NotStarted;
                this.ConsumedTime = TimeSpan.Zero;
                this.ContentSize = 0;
                this.DownloadedSize = 0;
                this.Protocol = TaskProtocol.Undefined;
            }
        }
        #endregion

        #region Destructor
        /// <summary>
        /// The finalizer passes false, so overrides must touch only unmanaged state on that path.
        /// </summary>
        ~TransferTask()
        {
            Dispose(false);
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already run, so the finalizer is suppressed to avoid a second
            // cleanup.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The base class holds nothing to release. Overrides should still call the base method.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion
    }
}
