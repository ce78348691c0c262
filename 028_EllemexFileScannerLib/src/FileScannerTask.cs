/*
 * Walks a root folder's directory tree one step per ProcessChunk call. Files that are not system
 * or hidden and have a supported extension are gathered into batches, and each batch is handed to
 * a FileScannerProcessDirectories sub-task. A delegate field holds the current step and alternates
 * between ScanFolders and ProcessScannedDirectories until the tree is exhausted. Then library
 * folders under the root that no batch confirmed are deleted, using a set of folder names built up
 * over every batch. Three stopwatches keep running totals that are traced when the task ends.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.MediaLibrary.Helper;
using EvdaZa.Extensions;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.Toolkit;
using Ellemex.MediaLibrary;

namespace Ellemex.FileScannerLib
{
    /// <summary>
    /// Recursively checks a drive for media files.
    /// </summary>
    public class FileScannerTask : ScanningTask
    {
        #region Constructors

        /// <summary>
        /// Only sets up state and the directory enumerator and selects ScanFolders as the first
        /// step; the libraryAdapter null check happens in the base constructor, which runs before
        /// these checks.
        /// </summary>
        public FileScannerTask(LibraryAdapter libraryAdapter, Drive drive, Uri rootFolder, IFileSystem fileSystem, FileScannerSettings settings)
            : base(TaskPriority.IndexDrives, libraryAdapter, fileSystem, drive)
        {
            if (drive == null)
            {
                throw new ArgumentNullException("drive");
            }
            if (rootFolder == null)
            {
                throw new ArgumentNullException("rootFolder");
            }
            if (fileSystem == null)
            {
                throw new ArgumentNullException("fileSystem");
            }
            isEndOfScanning = false;
            this.settings = settings;
            RootFolder = rootFolder;
             
            // Time spent creating the enumerator is counted in the scanFolder total that is traced
            // at the end.
            scanFolderWatcher.Start();
            directoryScanEnumerator = fileSystem.GetDirectoriesRecursive(rootFolder).GetEnumerator();
            scanFolderWatcher.Stop();
            activeSubTask = ScanFolders;
                
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// The uri to start scanning at.
        /// </summary>
        public Uri RootFolder { get; private set; }

        #endregion
        #region Protected Methods

        /// <summary>
        /// Processes a chunk of the task.
        /// </summary>
        /// <returns><value>True</value> if more processing is needed to complete the task, otherwise <value>false</value>.</returns>
        protected override bool ProcessChunk()
        {
            // Each call runs exactly one step and returns true, even on the call where that step
            // sets activeSubTask to null, so the finishing work below runs on the following call.
            if (activeSubTask != null)
            {
                indexingWatcher.Start();
                activeSubTask();
                indexingWatcher.Stop();
                return true;
            }

            // Reached only after the step chain has ended: forces the metadata update, traces the
            // timings, then returns false to end the task.
            indexingWatcher.Start();
            MetadataProvider.ForceGmdsUpdate();
            indexingWatcher.Stop();

            Trace.TraceInformation("Index Drive {0} folder {1}: scanFolder - {2}ms, metaData - {3}ms, total - {4}ms.",
                Drive != null ? Drive.DriveName : "<null>",
                RootFolder != null ? RootFolder.ToString() : "<null>",
                scanFolderWatcher.ElapsedMilliseconds,
                metaDataWatcher.ElapsedMilliseconds,
                indexingWatcher.ElapsedMilliseconds);

            return false;
        }

        #endregion
        #region Public Methods

        public override void Abort()
        {
            // Aborting forces the same metadata update as normal completion before the base abort;
            // the next ScanFolders call then sees IsAborted and ends the chain.
            MetadataProvider.ForceGmdsUpdate();
            base.Abort();
        }

        #endregion
        #region TaskItem Methods

        /// <summary>
        /// Gets the task's id.
        /// </summary>
        public override TaskId TaskId
        {
            get { return TaskId.FileScanner; }
        }

        #endregion

        private void ScanFolders()
        {
            // A null enumerator (after Dispose) or an abort ends the chain without flushing the
            // pending batch or running the deletion pass.
            if (directoryScanEnumerator == null || IsAborted)
            {
                activeSubTask = null;
                return;
            }

            // Flushes the batch before reading another folder once it holds more than 500 files or
            // more than 25 folders; for example, 26 folders of 10 files trigger on the folder
            // count, and one folder of 600 files triggers on its own.
            if (numberOfFilesToProcess > ProcessFileThreshold || scannedDirectories.Count > ProcessDirectoryThreshold)
            {
                activeSubTask = ProcessScannedDirectories;
                return;
            }

            // On the first false MoveNext the last batch is flushed; when control comes back,
            // MoveNext is false again, and because isEndOfScanning is set the deletion pass runs.
            if (!directoryScanEnumerator.MoveNext())
            {
                if (!isEndOfScanning)
                {
                    isEndOfScanning = true;
                    activeSubTask = ProcessScannedDirectories;
                    return;
                }

                // Runs only after every batch has been processed, so allScannedFolderNames covers
                // the whole tree.
                RemoveDeletedFolders();
                activeSubTask = null;
                return;
            } 
            
            scanFolderWatcher.Start();
            IDirectoryInfo currentFolder = directoryScanEnumerator.Current;
            scanFolderWatcher.Stop();
            // The folder is added to the batch even when no file passes the filter, so the
            // sub-task still receives it.
            IFileInfo[] filesInfo = currentFolder.GetFiles().Where(file => !file.IsSystemOrHidden && FileExtensions.IsSupported(file.Extension)).ToArray();

            scannedDirectories.Add(new DirectoryScanInfo(currentFolder, filesInfo));
            numberOfFilesToProcess += filesInfo.Length;
        }

        private void ProcessScannedDirectories()
        {
            // Works in two phases: the first call only creates the sub-task from the current
            // batch, and each later call runs one chunk of it.
            if (processDirectoriesSubTask != null)
            {
                metaDataWatcher.Start();
                if (!processDirectoriesSubTask.ProcessChunk())
                {
                    metaDataWatcher.Stop();
                    processDirectoriesSubTask.Dispose();
                    processDirectoriesSubTask = null;
                    // Only folders that the sub-task gave a FolderEntity and that have a name
                    // count as scanned; UnionWith enumerates them immediately, before the batch
                    // list is replaced.
                    var scannedDirectoryNames = scannedDirectories.Where(directory => directory.FolderEntity != null && directory.FolderName != null).Select(directory => directory.FolderName);
                    allScannedFolderNames.UnionWith(scannedDirectoryNames);
                    // A new list and a zeroed file count make the thresholds start over for the
                    // next batch.
                    scannedDirectories = new List<DirectoryScanInfo>();

                    numberOfFilesToProcess = 0;
                    activeSubTask = ScanFolders;
                }
                else
                {
                    metaDataWatcher.Stop();
                }
            }
            else
            {
                processDirectoriesSubTask = new FileScannerProcessDirectories(LibraryAdapter, Drive, FileSystem, settings, scannedDirectories);
            }
        }

        private void RemoveDeletedFolders()
        {
            // The work runs through LibraryAdapter.Invoke at DispatcherPriority.Normal, and the
            // mediaLibrary it passes in supplies the entities and Save.
            LibraryAdapter.Invoke(mediaLibrary =>
            {
                string rootFolderName = string.Empty;

                try
                {
                    rootFolderName = LibraryPathHelper.GetFolderNamePart(RootFolder);
                }
                catch(Exception e)
                {
                    // COM or IO errors while resolving the root's name part are traced and skip
                    // the whole deletion pass; any other exception propagates.
                    if (e.IsSmmComException() || e.IsIORelatedException())
                    {
                        Trace.Fail("RemoveDeletedFolders: " + e.Message);
                        return;
                    }
                    
                    throw;
                }

                // An empty name part makes every folder on the drive a candidate; otherwise only
                // the folders under that name are candidates.
                var foldersInLibrary = string.IsNullOrEmpty(rootFolderName) ? Drive.Folders.ToArray() : Drive.GetFoldersRecursive(rootFolderName).ToArray();

                // only run the delete task if the folder count in the db differs from the scanned folder count
                if(foldersInLibrary.Count() != allScannedFolderNames.Count)
                {
                    // A library folder is deleted when its name is absent from the names gathered
                    // across all batches, and a single Save commits every deletion.
                    var deletedFolders = foldersInLibrary.Where(folderEntity => !allScannedFolderNames.Contains(folderEntity.FolderName));
                    foreach (var folder in deletedFolders)
                    {
                        mediaLibrary.Entities.DeleteObject(folder);
                    }
                    mediaLibrary.Save();
                }
            }, System.Windows.Threading.DispatcherPriority.Normal);
        }
        
        protected override void Dispose(bool disposing)
        {
            // After the base dispose, the enumerator and any unfinished sub-task are released and
            // nulled; a null enumerator also makes ScanFolders end the chain.
            base.Dispose(disposing);
            if(disposing)
            {
                if(directoryScanEnumerator != null)
                {
                    directoryScanEnumerator.Dispose();
                    directoryScanEnumerator = null;
                }

                if(processDirectoriesSubTask != null)
                {
                    processDirectoriesSubTask.Dispose();
                    processDirectoriesSubTask = null;
                }
            }
        }

        public override string ToString()
        {
            string result = "FileScannerTask: " + RootFolder;
            if(activeSubTask != null)
            {
                // Shows the current step's method name, such as ScanFolders, plus the sub-task's
                // display info while a batch is in progress.
                result += string.Format(CultureInfo.InvariantCulture, " {0}", activeSubTask.Method.Name);
            }
            if (processDirectoriesSubTask != null)
            {
                result += string.Format(CultureInfo.InvariantCulture, " [{0}]", processDirectoriesSubTask.DisplayInfo());
            }
            return result;
        }

        private const int ProcessFileThreshold = 500;
        private const int ProcessDirectoryThreshold = 25;

        /// <summary>
        /// Holds the current step; null means the chain is done and the next ProcessChunk call
        /// finishes the task.
        /// </summary>
        private Action activeSubTask;

        /// <summary>
        /// The batch of folders with their filtered files, waiting for the next sub-task.
        /// </summary>
        private List<DirectoryScanInfo> scannedDirectories = new List<DirectoryScanInfo>();
        /// <summary>
        /// Names of folders confirmed by processed batches, compared against the library in
        /// RemoveDeletedFolders.
        /// </summary>
        private HashSet<string> allScannedFolderNames = new HashSet<string>();
        private IEnumerator<IDirectoryInfo> directoryScanEnumerator;
        private readonly FileScannerSettings settings;
        private int numberOfFilesToProcess;
        private FileScannerProcessDirectories processDirectoriesSubTask;
        /// <summary>
        /// Set by the first exhausted MoveNext so the final batch is flushed exactly once before
        /// the deletion pass.
        /// </summary>
        private bool isEndOfScanning;

        /// <summary>
        /// The stopwatches keep running totals across calls; indexingWatcher wraps each whole step,
        /// so its time overlaps what the other two measure during steps.
        /// </summary>
        private Stopwatch scanFolderWatcher = new Stopwatch();
        private Stopwatch metaDataWatcher = new Stopwatch();
        private Stopwatch indexingWatcher = new Stopwatch();
    }
}
