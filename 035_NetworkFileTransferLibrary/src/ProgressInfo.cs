using System;

namespace NetworkFileTransferLibrary
{
    /// <summary>
    /// A snapshot passed with each ProgressChanged event.
    /// </summary>
    public class ProgressInfo
    {
        /// <summary>
        /// Content size in bytes
        /// </summary>
        public long TotalSize { get; set; }

        /// <summary>
        /// Size of data got from remote in bytes.
        /// </summary>
        public long DownloadedSize { get; set; }

        /// <summary>
        /// Speed in bytes/sec
        /// </summary>
        public int Speed { get; set; }

        /// <summary>
        /// How long the task consumes since last start
        /// </summary>
        public TimeSpan ErasedTime { get; set; }

        /// <summary>
        /// The remote position in bytes that the client need
        /// </summary>
        public long DownloadingPosition { get; set; }

        /// <summary>
        /// The counted length in bytes
        /// </summary>
        public int DownloadingLength { get; set; }
    }

    public class ProgressChangedEventArgs : TaskEventArgs
    {
        public ProgressChangedEventArgs(TaskParameter task, ProgressInfo progress)
            : base(task)
        {
            Progress = progress;
        }

        public ProgressInfo Progress { get; private set; }
    }
}
