/*
 * Public singleton facade for the transfer library. A static constructor creates the sole
 * instance. Task operations, settings and most events are forwarded to
 * NetworkFileTransferManagerImp.Instance, while the Initialized event is kept here. Initialize and
 * Uninitialize queue their work on CustomThreadPool and return at once. Initialized is raised on
 * that pool thread after the implementation finishes initializing. Task creation trims the
 * caller's paths before forwarding, and StartTask chains creation with an attempt to start.
 */
namespace NetworkFileTransferLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using EvdaZa.Helper;

    public class NetworkFileTransferManager
    {
        #region Static Fields

        /// <summary>
        /// Assigned once by the static constructor and exposed through Instance.
        /// </summary>
        private static readonly NetworkFileTransferManager instance;

        #endregion

        #region Fields

        /// <summary>
        /// The only handler list held by this class. The add and remove accessors use plain += and
        /// -=, with no synchronization here.
        /// </summary>
        private EventHandler<EventArgs> initialized;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Runs before the first use of the type, creating the instance and then recording a trace
        /// mark.
        /// </summary>
        static NetworkFileTransferManager()
        {
            instance = new NetworkFileTransferManager();

            EvdaZa.Diagnostics.Trace.SetMark(typeof(NetworkFileTransferManager).FullName + " (.cctor)");
        }

        /// <summary>
        /// Private, so the static constructor holds the only instance.
        /// </summary>
        private NetworkFileTransferManager()
        {
            EvdaZa.Diagnostics.Trace.SetMark(GetType().FullName + " (.ctor)");
        }

        #endregion

        #region Public Events

        public event EventHandler<EventArgs> Initialized
        {
            add { initialized += value; }

            remove { initialized -= value; }
        }

        /// <summary>
        /// Subscriptions are stored by the implementation singleton, not by this object.
        /// </summary>
        public event EventHandler<TasksChangedEventArgs> TaskAdded
        {
            add { Implement.TaskAdded += value; }

            remove { Implement.TaskAdded -= value; }
        }

        public event EventHandler<TasksChangedEventArgs> TaskRemoved
        {
            add { Implement.TaskRemoved += value; }

            remove { Implement.TaskRemoved -= value; }
        }

        public event EventHandler<EventArgs> IsUpdatingLocalDirectoryChanged
        {
            add { Implement.IsUpdatingLocalDirectoryChanged += value; }

            remove { Implement.IsUpdatingLocalDirectoryChanged -= value; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the object created by the static constructor.
        /// </summary>
        public static NetworkFileTransferManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Reads and writes go straight to the implementation and are not validated here.
        /// </summary>
        public int MaxTaskCount
        {
            get { return Implement.MaxTaskCount; }

            set { Implement.MaxTaskCount = value; }
        }

        public string LocalDirectory
        {
            get { return Implement.LocalDirectory; }

            set { Implement.LocalDirectory = value; }
        }

        public bool IsUpdatingDirectory
        {
            get { return Implement.IsUpdatingDirectory; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reads the implementation's static singleton on every access. The attribute keeps this an
        /// instance member despite touching no instance state.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic",
            Justification = "Use a sington object.")]
        private NetworkFileTransferManagerImp Implement
        {
            get { return NetworkFileTransferManagerImp.Instance; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns before initialization finishes; callers learn of completion by subscribing to
        /// Initialized before calling. If Implement.Initialize throws, Initialized is not raised.
        /// </summary>
        public void Initialize()
        {
            CustomThreadPool.QueueUserWorkItem(() =>
            {
                Implement.Initialize();

                OnInitialize();
            });
        }

        /// <summary>
        /// Queued like Initialize, but no completion event is raised.
        /// </summary>
        public void Uninitialize()
        {
            CustomThreadPool.QueueUserWorkItem(() => Implement.UnInitialize());
        }

        /// <summary>
        /// Forwards directly to the implementation.
        /// </summary>
        public IList<TransferTask> TryGetTransferTasks()
        {
            return Implement.GetTransferTasks();
        }

        /// <summary>
        /// Create upload or download task
        /// </summary>
        /// <param name="type">
        /// Upload or Download
        /// </param>
        /// <param name="taskInfo">
        /// task parameter
        /// </param>
        /// <returns>
        /// Return the created task, if network transfer is working now, return null.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// taskInfo is null.
        /// </exception>
        public TransferTask CreateTask(TaskType type, TaskParameter taskInfo)
        {
            // Only taskInfo is checked for null.
            if (taskInfo == null)
            {
                throw new ArgumentNullException("taskInfo");
            }

            // Trims in place, so the caller's TaskParameter keeps the trimmed paths. A null
            // LocalPath or ServerPath makes Trim throw NullReferenceException.
            taskInfo.LocalPath = taskInfo.LocalPath.Trim();
            taskInfo.ServerPath = taskInfo.ServerPath.Trim();

            return Implement.CreateTask(type, taskInfo);
        }

        /// <summary>
        /// A null from CreateTask is returned as is, with no start attempted.
        /// </summary>
        public TransferTask StartTask(TaskType type, TaskParameter taskInfo)
        {
            TransferTask task = CreateTask(type, taskInfo);

            if (task != null)
            {
                task.TryStart();
            }

            return task;
        }

        public void RemoveTask(string taskId)
        {
            Implement.RemoveTask(taskId);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The delegate is copied locally before invoking, and it runs on the pool thread that
        /// completed Initialize.
        /// </summary>
        private void OnInitialize()
        {
            var handler = initialized;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }
        #endregion
    }
}
