/*
 * Marks the picture and video files below a changed folder on a drive for folder tag re-parsing,
 * then queues tag parser tasks on the local media library. CheckAffectedFolderTag runs its query
 * on the library through BeginInvoke. It clears IsFolderTagParsed on the matching FileTag2 rows,
 * saves, and then calls StartTagParserTask. StartTagParserTask and StopTagUpgrade share the static
 * activeTasks list and lock on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Ellemex.MediaLibrary;
using Ellemex.MediaLibrary.SmmComponents;

namespace    Ellemex.FileScannerLib
{
    /// <summary>
    /// Extension methods to handle folder tags.
    /// </summary>
    public static class FolderTagExtensions
    {
        /// <summary>
        /// Shared by every caller in the process; both task methods only read or change it while
        /// holding its lock.
        /// </summary>
        private static List<Task> activeTasks = new List<Task>();

        public static ICollection<Task> ActiveTasks
        {
            get { return activeTasks; }
        }

        /// <summary>
        /// This sequence is used inside the Entity Framework query in CheckAffectedFolderTag, so it
        /// is translated into an IN list of these two kind names, as the scanners store them.
        /// </summary>
        public static IEnumerable<string> MediaKindStrings
        {
            get
            {
                yield return MediaKind.Picture.ToString();
                yield return MediaKind.Video.ToString();
            }
        }

        /// <summary>
        /// Refres FolderTag, so they are updated.
        /// </summary>
        /// <param name="drive">The drive, where changes occured.</param>
        /// <param name="newRootFolder">The new root folder below which the folders have changed.</param>
        public static void CheckAffectedFolderTag(Drive drive, Uri newRootFolder)
        {
            // Without a drive or a root there is nothing to match, so the call returns silently
            // without queuing any work.
            if (drive == null || newRootFolder == null)
                return;

            MediaLibraries.LocalLibrary.BeginInvoke(mediaLibrary =>
            {
                // The drive is matched separately through FKDrive, so only the drive-less path is
                // compared against FolderName.
                var rootFolderPath = newRootFolder.LocalPath.GetFolderPathWithoutDrive();

                // The Length check drops the root folder itself. With root "\Photos",
                // "\Photos\2020" matches but "\Photos" does not.
                var files = (from file in mediaLibrary.Entities.File.Where(file => MediaKindStrings.Contains(file.MediaKindString))
                             from folder in mediaLibrary.Entities.Folder where folder.PKFolder == file.FKFolder
                             where folder.FKDrive == drive.PKDrive && folder.FolderName.Length > rootFolderPath.Length && folder.FolderName.StartsWith(rootFolderPath) select file.PKFile).ToList();

                if (files.Any())
                {
                    // Rows with KeyType 0 are keyed by file, so PrimaryKey is compared with the
                    // PKFile values found above.
                    var affectedFiles = mediaLibrary.Entities.FileTag2.Where(item => item.KeyType == 0 && files.Contains(item.PrimaryKey));
                    foreach (var affectedFile in affectedFiles)
                    {
                        affectedFile.IsFolderTagParsed = false;
                    }

                    // The cleared flags are saved before the parser task is queued.
                    mediaLibrary.Save();

                    StartTagParserTask(TagParserTaskType.FolderTagParser);
                }
            });
        }

        public static Task StartTagParserTask(TagParserTaskType taskType)
        {
            // Holding the lock makes the count check and the Add one step, so concurrent callers
            // cannot both pass the limit.
            lock (ActiveTasks)
            {
                // prevent from creating many tag parsing tasks.
                if (ActiveTasks.Count > 2)
                    return null;
                TagParserTask task = null;
                // Any value not listed leaves task null, so nothing is added to ActiveTasks.
                switch (taskType)
                {
                    case TagParserTaskType.FolderTagParser:
                        task = new FolderTagParserTask();
                        break;
                    case TagParserTaskType.TagUpgrade:
                        task = new TagUpgradeTask();
                        break;
                    case TagParserTaskType.UserTagParser:
                        task = new UserTagParserTask();
                        break;
                    default:
                        break;
                }

                if (task != null)
                {
                    ActiveTasks.Add(task);
                }
                MediaLibraries.LocalLibrary.TaskScheduler.Add(task);
                return task;
            }
        }

        public static void StopTagUpgrade()
        {
            // Locking keeps StartTagParserTask from adding to the list while it is being
            // enumerated.
            lock (ActiveTasks)
            {
                // stop all upgrade tasks
                foreach (var task in ActiveTasks)
                {
                    // Only upgrade tasks are aborted; folder and user tag parsers in the list keep
                    // running.
                    if (task is TagUpgradeTask)
                    {
                        task.Abort();
                    }
                }
            }
        }
    }
}
