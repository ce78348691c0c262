/*
 * Runs indexing work as tasks on the library adapter's scheduler, keeps a locked list of running
 * tasks, and raises StateChanged with a snapshot of that list whenever a task starts or completes.
 * A media library upgrade builds a dictionary of upgrade tasks keyed by content; each task removes
 * its own entry when it completes, and MediaLibraryUpgraded is raised once the dictionary is
 * empty. Changes to the local library's file scanner settings are also watched: when
 * SkipSmallFiles flips, it either deletes small files or restarts scanning.
 */
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmBasics;
using Ellemex.FileScannerLib;
using System.Collections.Generic;
using System;
using Ellemex.MediaLibrary;
using System.Linq;

namespace Elnolin.IndexingManager
{
    public abstract class IndexingManagerBase
    {
        /// <summary>
        /// Last seen SkipSmallFiles value, compared against new settings to detect a flip; it stays
        /// false until FileScannerSettings is first read or a settings change arrives.
        /// </summary>
        private bool skipSmallFiles;
        /// <summary>
        /// Running tasks; it also serves as the lock for every read and write of itself.
        /// </summary>
        private readonly List<Task> activeTasks = new List<Task>();
        public event EventHandler<IndexingStateChangeEventArgs> StateChanged;
        private FileScannerSettings fileScannerSettings;
        public event EventHandler<EventArgs> MediaLibraryUpgraded;

        protected IndexingManagerBase()
        {
            // Subscribes for the object's lifetime; the handler runs on whatever thread the
            // library raises the event from.
            MediaLibraries.LocalLibrary.FileScannerSettingsChanged += libraryAdapter_FileScannerSettingsChanged;
        }

        protected FileScannerSettings FileScannerSettings
        {
            get
            {
                // Lazy load also seeds skipSmallFiles, so later settings changes are compared
                // against the value in force when the settings were first read.
                if (fileScannerSettings == null)
                {
                    fileScannerSettings = MediaLibraries.LocalLibrary.FileScannerSettings;
                    skipSmallFiles = fileScannerSettings.SkipSmallFiles;
                }
                return fileScannerSettings;
            }
        }

        private object upgradeLocker = new object();
        /// <summary>
        /// Upgrade tasks still running, keyed by content; replaced whole on each upgrade request
        /// and guarded by upgradeLocker.
        /// </summary>
        private Dictionary<UpgradeContent, Task> upgradeContentDict;
        public void MediaLibraryUpgrade(IEnumerable<UpgradeContent> upgradeContent)
        {
            if (upgradeContent == null || !upgradeContent.Any())
            {
                return;
            }
            // The work is queued on the library adapter, so the method returns before any task
            // exists; a Cancel call made in between finds the previous dictionary or null.
            LibraryAdapter.BeginInvoke(mediaLibrary =>
                                    {
                                        var tempUpgradeContentDict = new Dictionary<UpgradeContent, Task>();
                                        ThumbnailUpgradeTask thumbUpgradeTask = null;
                                        TimeSourceUpdateTask timeUpgradeTask = null;

                                        if (upgradeContent.Contains(UpgradeContent.Thumbnail))
                                        {
                                            thumbUpgradeTask = new ThumbnailUpgradeTask(LibraryAdapter);
                                            tempUpgradeContentDict.Add(UpgradeContent.Thumbnail, thumbUpgradeTask);
                                            thumbUpgradeTask.Completed += ThumbnailUpgradeTask_TaskFinished;
                                        }
                                        if (upgradeContent.Contains(UpgradeContent.Tag))
                                        {
                                            // The tag task comes back from StartTagParserTask and
                                            // is not passed to StartTask here, so it is neither
                                            // listed in ActiveTasks nor reported through
                                            // StateChanged.
                                            var tagUpgradeTask = FolderTagExtensions.StartTagParserTask(TagParserTaskType.TagUpgrade);
                                            tagUpgradeTask.Completed += TagUpgradeTask_TaskFinished;
                                            tempUpgradeContentDict.Add(UpgradeContent.Tag, tagUpgradeTask);
                                        }
                                        if (upgradeContent.Contains(UpgradeContent.TimeSource))
                                        {
                                            timeUpgradeTask = new TimeSourceUpdateTask(LibraryAdapter);
                                            tempUpgradeContentDict.Add(UpgradeContent.TimeSource, timeUpgradeTask);
                                            timeUpgradeTask.Completed += TimeSourceUpdateTask_TaskFinished;
                                        }

                                        lock (upgradeLocker)
                                        {
                                            upgradeContentDict = tempUpgradeContentDict;
                                        }

                                        // Started only once the dictionary is in place, so a task that
                                        // ends at once still finds its entry.
                                        if (thumbUpgradeTask != null)
                                        {
                                            StartTask(thumbUpgradeTask);
                                        }
                                        if (timeUpgradeTask != null)
                                        {
                                            StartTask(timeUpgradeTask);
                                        }
                                    });

        }

        public void CancelMediaLibraryUpgrade()
        {
            Dictionary<UpgradeContent, Task> tempUpgradeContentDict = new Dictionary<UpgradeContent, Task>();
            lock (upgradeLocker)
            {
                if (upgradeContentDict != null && upgradeContentDict.Any())
                {
                    // Copies under the lock and aborts outside it, so completion handlers that
                    // remove entries from upgradeContentDict never change the collection being
                    // enumerated.
                    tempUpgradeContentDict = new Dictionary<UpgradeContent, Task>(upgradeContentDict);
                }
            }

            foreach (var pair in tempUpgradeContentDict)
            {
                pair.Value.Abort();
            }
        }

        /// <summary>
        /// Shared tail of the three completion handlers: an aborted task skips recording the
        /// upgrade but still removes its entry. For example, with Thumbnail and Tag requested, the
        /// first completion leaves one entry, and the second empties the dictionary and raises
        /// MediaLibraryUpgraded, whether the tasks were cancelled or not.
        /// </summary>
        private void OnTaskFinishedCommon(UpgradeContent content, TaskCompletedEventArgs e)
        {
            if (!e.Task.IsAborted)
            {
                UpgradeInfoHelp.OnContentUpgraded(LibraryAdapter, content);
            }

            lock (upgradeLocker)
            {
                if (upgradeContentDict != null)
                {
                    upgradeContentDict.Remove(content);
                }
            }

            if (IsMediaLibraryUpgradeTasksFinished)
            {
                OnMediaLibraryUpgraded();
            }
        }

        private void ThumbnailUpgradeTask_TaskFinished(object sender, TaskCompletedEventArgs e)
        {
            // Each handler unsubscribes itself first, so a task raising Completed again cannot
            // reach the common path twice.
            e.Task.Completed -= ThumbnailUpgradeTask_TaskFinished;
            OnTaskFinishedCommon(UpgradeContent.Thumbnail, e);
        }

        private void TagUpgradeTask_TaskFinished(object sender, TaskCompletedEventArgs e)
        {
            e.Task.Completed -= TagUpgradeTask_TaskFinished;

            OnTaskFinishedCommon(UpgradeContent.Tag, e);
        }

        private void TimeSourceUpdateTask_TaskFinished(object sender, TaskCompletedEventArgs e)
        {
            e.Task.Completed -= TimeSourceUpdateTask_TaskFinished;
            OnTaskFinishedCommon(UpgradeContent.TimeSource, e);
        }

        private bool IsMediaLibraryUpgradeTasksFinished
        {
            get
            {
                lock (upgradeLocker)
                {
                    // A null dictionary, meaning no upgrade was ever requested, counts as
                    // finished.
                    return upgradeContentDict == null || !upgradeContentDict.Any();
                }
            }
        }

        public void OnMediaLibraryUpgraded()
        {
            if (MediaLibraryUpgraded != null)
            {
                MediaLibraryUpgraded(this, EventArgs.Empty);
            }
        }

        protected virtual void OnTaskCompleted(Task task)
        {
        }

        void libraryAdapter_FileScannerSettingsChanged(object sender, EventArgs e)
        {
            // Assumes the sender is the MediaLibrary that raised the event; the cached settings
            // are refreshed on every change, even when SkipSmallFiles is unchanged.
            var mediaLibrary = (MediaLibrary)sender;
            fileScannerSettings = mediaLibrary.FileScannerSettings;
            // Only a flip triggers work: cached false and new true starts a DeleteSmallFilesTask,
            // while cached true and new false rescans so the files skipped earlier get indexed.
            if (fileScannerSettings.SkipSmallFiles != skipSmallFiles)
            {
                skipSmallFiles = fileScannerSettings.SkipSmallFiles;
                if (skipSmallFiles)
                {
                    StartTask(new DeleteSmallFilesTask(LibraryAdapter, fileScannerSettings));
                }
                else
                {
                    StartScanning();
                }
            }
        }

        protected abstract LibraryAdapter LibraryAdapter { get; }

        public IEnumerable<Task> ActiveTasks
        {
            get
            {
                lock (activeTasks)
                {
                    // Returns a read-only copy taken under the lock, so callers may enumerate it
                    // while tasks start or finish.
                    return new System.Collections.ObjectModel.ReadOnlyCollection<Task>(activeTasks.ToArray());
                }
            }
        }

        protected void StartTask(Task task)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            System.Collections.ObjectModel.ReadOnlyCollection<Task> activeTasksCopy;
            lock (activeTasks)
            {
                activeTasks.Add(task);
                // The snapshot is taken inside the lock, so StateChanged receives a list that
                // already contains the new task, and the handlers run outside the lock.
                activeTasksCopy = new System.Collections.ObjectModel.ReadOnlyCollection<Task>(activeTasks.ToArray());
            }

            var eve = StateChanged;
            if (eve != null)
            {
                eve(this, new IndexingStateChangeEventArgs(task, activeTasksCopy));
            }

            // Subscribing before handing the task to the scheduler ensures a task that completes
            // at once is still removed from activeTasks.
            task.Completed += Task_Completed;
            LibraryAdapter.TaskScheduler.Add(task);
        }

        private void Task_Completed(object sender, TaskCompletedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            Task task = e.Task;
            task.Completed -= Task_Completed;

            System.Collections.ObjectModel.ReadOnlyCollection<Task> activeTasksCopy = null;
            lock (activeTasks)
            {
                // The snapshot passed to StateChanged no longer holds the finished task;
                // OnTaskCompleted runs last, as the hook for derived classes.
                activeTasks.Remove(task);
                activeTasksCopy = new System.Collections.ObjectModel.ReadOnlyCollection<Task>(activeTasks.ToArray());
            }
            var eve = StateChanged;
            if (eve != null)
            {
                eve(this, new IndexingStateChangeEventArgs(task, activeTasksCopy));
            }
            OnTaskCompleted(task);
        }

        public abstract void StartScanning();

        public void StopScanning()
        {
            lock (activeTasks)
            {
                // Only tasks of type ScanningTask are aborted; other running work such as upgrades
                // or small-file deletion keeps running.
                foreach (Task task in activeTasks)
                {
                    if (task is ScanningTask)
                    {
                        task.Abort();
                    }
                }
            }
        }
    }
}
