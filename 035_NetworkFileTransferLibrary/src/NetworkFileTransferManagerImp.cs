namespace NetworkFileTransferLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;

    using NetworkFileTransferLibrary.Helper;
    using NetworkFileTransferLibrary.Properties;

    /// <summary>
    /// The task list behind the NetworkFileTransferManager facade. Every task keeps its state in a
    /// config file in LocalDirectory; Initialize builds the tasks again from those files, so a
    /// download broken off in one run goes on from its saved segments in the next.
    /// </summary>
    internal sealed class NetworkFileTransferManagerImp
    {
        #region Fields

        private static readonly NetworkFileTransferManagerImp instance = new NetworkFileTransferManagerImp();

        private readonly List<TransferTask> tasks = new List<TransferTask>();

        private readonly object syncObject = new object();

        private bool isInitialized;

        private bool isUpdatingDirectory;

        #endregion

        #region Public Events

        public event EventHandler<TasksChangedEventArgs> TaskAdded;

        public event EventHandler<TasksChangedEventArgs> TaskRemoved;

        public event EventHandler<EventArgs> IsUpdatingLocalDirectoryChanged;

        #endregion

        #region Public Properties

        public static NetworkFileTransferManagerImp Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// How many unfinished tasks the list may hold; CreateTask returns null beyond it.
        /// </summary>
        public int MaxTaskCount
        {
            get { return Settings.Default.MaxTaskCount; }

            set
            {
                Settings.Default.MaxTaskCount = value;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Where the task config files are kept. On a new directory the task list is built again
        /// from the config files found there.
        /// </summary>
        public string LocalDirectory
        {
            get { return Settings.Default.LocalDirectory; }

            set
            {
                string oldDirectory = Settings.Default.LocalDirectory;
                if (string.Equals(oldDirectory, value, StringComparison.Ordinal))
                {
                    return;
                }

                IsUpdatingDirectory = true;
                try
                {
                    RemoveAllTasks();

                    if (!string.IsNullOrEmpty(value))
                    {
                        Directory.CreateDirectory(value);
                    }

                    Settings.Default.LocalDirectory = value;
                    Settings.Default.Save();

                    if (isInitialized)
                    {
                        LoadTasks();
                    }
                }
                finally
                {
                    IsUpdatingDirectory = false;
                }
            }
        }

        public bool IsUpdatingDirectory
        {
            get
            {
                return isUpdatingDirectory;
            }

            private set
            {
                if (isUpdatingDirectory != value)
                {
                    isUpdatingDirectory = value;
                    var handler = IsUpdatingLocalDirectoryChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        #endregion

        #region Public Methods

        public void Initialize()
        {
            ServicePointManager.DefaultConnectionLimit = Settings.Default.ConnectionLimit;
            isInitialized = true;
            LoadTasks();
        }

        /// <summary>
        /// Stops every task, which saves its state, and empties the list.
        /// </summary>
        public void UnInitialize()
        {
            isInitialized = false;
            RemoveAllTasks();
        }

        public IList<TransferTask> GetTransferTasks()
        {
            lock (syncObject)
            {
                return tasks.ToList();
            }
        }

        /// <summary>
        /// Returns null while the local directory is being changed, when MaxTaskCount unfinished
        /// tasks are already listed, or for a task type the factory does not build.
        /// </summary>
        public TransferTask CreateTask(TaskType type, TaskParameter taskInfo)
        {
            TransferTask task;
            lock (syncObject)
            {
                if (IsUpdatingDirectory || tasks.Count(item => item.State != TaskState.Finished) >= MaxTaskCount)
                {
                    return null;
                }

                task = TaskFactory.Create(type, taskInfo);
                if (task == null)
                {
                    return null;
                }

                tasks.Add(task);
            }

            OnTasksChanged(TaskAdded, task);
            return task;
        }

        /// <summary>
        /// Stops the task and deletes its temp and config files.
        /// </summary>
        public void RemoveTask(string taskId)
        {
            TransferTask task;
            lock (syncObject)
            {
                task = tasks.FirstOrDefault(item => item.TaskId == taskId);
                if (task == null)
                {
                    return;
                }

                tasks.Remove(task);
            }

            task.Terminate();
            task.Dispose();
            OnTasksChanged(TaskRemoved, task);
        }

        #endregion

        #region Methods

        private void LoadTasks()
        {
            string directory = LocalDirectory;
            if (string.IsNullOrEmpty(directory))
            {
                return;
            }

            Directory.CreateDirectory(directory);
            foreach (string file in Directory.GetFiles(directory, "*" + Settings.Default.ConfigFileAppendix))
            {
                TransferTask task;
                try
                {
                    string taskId = new ConfigFile(file).Id;
                    lock (syncObject)
                    {
                        if (tasks.Any(item => item.TaskId == taskId))
                        {
                            continue;
                        }
                    }

                    task = TaskFactory.Create(TaskType.Download, file);
                }
                catch (FormatException ex)
                {
                    Trace.TraceWarning("Skipped the task file {0}: {1}", file, ex.Message);
                    continue;
                }

                lock (syncObject)
                {
                    tasks.Add(task);
                }

                OnTasksChanged(TaskAdded, task);
            }
        }

        private void RemoveAllTasks()
        {
            List<TransferTask> removed;
            lock (syncObject)
            {
                removed = tasks.ToList();
                tasks.Clear();
            }

            foreach (TransferTask task in removed)
            {
                task.Dispose();
                OnTasksChanged(TaskRemoved, task);
            }
        }

        private void OnTasksChanged(EventHandler<TasksChangedEventArgs> handler, TransferTask task)
        {
            if (handler != null)
            {
                handler(this, new TasksChangedEventArgs(task));
            }
        }

        #endregion
    }
}
