using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NetworkFileTransferLibrary.Download;
using NetworkFileTransferLibrary.Helper;

namespace NetworkFileTransferLibrary
{
    /// <summary>
    /// Task factory.
    /// </summary>
    internal static class TaskFactory
    {
        /// <summary>
        /// Create a new task.
        /// </summary>
        /// <param name="type">Task type.</param>
        /// <param name="taskInfo">Task tag.</param>
        /// <returns>Task object created.</returns>
        public static TransferTask Create(TaskType type, TaskParameter taskInfo)
        {
            // Only Download is built. Upload and Synchronize log a warning and return null, so
            // callers must check the result.
            switch (type)
            {
                case TaskType.Download:
                    return new DownloadTask(taskInfo);
            }
            Trace.TraceWarning("Don't support task type - {0}", type);
            return null;
        }

        /// <summary>
        /// Create a new task from config file.
        /// </summary>
        /// <param name="type">Task type.</param>
        /// <param name="configFile">The config file saved task infomation.</param>
        /// <returns>Task object created.</returns>
        public static TransferTask Create(TaskType type, string configFile)
        {
            // ConfigFile only stores the path here. The file is first read inside the TransferTask
            // constructor, so a missing or malformed file fails there, not in this method.
            switch (type)
            {
                case TaskType.Download:
                    return new DownloadTask(new ConfigFile(configFile));
            }
            Trace.TraceWarning("Don't support task type - {0}", type);
            return null;
        }

        /// <summary>
        /// The string is handed to DownloadData unchanged.
        /// </summary>
        public static DownloadData CreateDownloadData(string config)
        {
            return new DownloadData(config);
        }

        public static DownloadData Create(long start, long end, long current)
        {
            return new DownloadData(start, end, current);
        }
    }
}
