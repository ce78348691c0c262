/*
 * Reads the changes reported by an NTFS file watcher service and applies renames and moves to the
 * metadata and thumbnail providers and to the media library. On start, the query is issued
 * asynchronously through a delegate, and the callback stores the returned iterator and marks the
 * call as returned, both under completionLock. Each ProcessChunk call waits on that same lock;
 * once a result is present, it drains the iterator, saves the library and reports that no more
 * chunks are wanted. Every library change is marshalled through the library adapter at Normal
 * dispatcher priority.
 */
using Ellemex.Framework.SmmBasics;
using KwikFileWatcherServiceLib;
using Ellemex.Framework.MediaLibrary;
using System.Diagnostics;
using System;
using Ellemex.Framework.SmmContracts;

namespace Elnolin.IndexingManager
{
    internal class NTFSWatcherQueryTask : Task
    {
        private IKwikFSWatcher ntfsWatcherService = null;
        private object completionLock = new object();
        /// <summary>
        /// Counts every change item read, including the ones that are not renames.
        /// </summary>
        private int processedCounter = 0;
        private bool asyncCallReturned = false;
        private IKwikFSWatcherChangeIterator queryResult = null;

        LibraryAdapter libraryAdapter;

        private delegate IKwikFSWatcherChangeIterator KwikFileWatcherServiceQueryChanges();
        KwikFileWatcherServiceQueryChanges kfwDelegate;


        public NTFSWatcherQueryTask(IKwikFSWatcher ntfsWatcher, LibraryAdapter libraryAdapter)
            : base(TaskPriority.BelowNormal)
        {
            this.ntfsWatcherService = ntfsWatcher;
            this.libraryAdapter = libraryAdapter;
        }

        /// <summary>
        /// Splits each path into a two-character drive and a folder part with a trailing backslash,
        /// e.g. "D:\Photos\Trip" gives "D:" and "\Photos\Trip\". Nothing changes unless both drives
        /// are connected; a folder already known is repointed in place, otherwise the new folder is
        /// forced into the library.
        /// </summary>
        static private void ExecRenameOrMoveFolder_onMediaLib(MediaLibrary mediaLib, string newFullPath, string oldFullPath)
        {
            string oldDrivePath = oldFullPath.Substring(0, 2);
            string oldFolderPath = oldFullPath.Substring(2) + @"\";
            string newDrivePath = newFullPath.Substring(0, 2);
            string newFolderPath = newFullPath.Substring(2) + @"\";

            Drive newDrive = mediaLib.FindConnectedDrive(newDrivePath);
            if (newDrive == null)
                return;

            Drive oldDrive = mediaLib.FindConnectedDrive(oldDrivePath);
            if (oldDrive != null)
            {
                Folder f = oldDrive.GetFolder(oldFolderPath);
                //! existing folder
                if (f != null)
                {
                    f.Drive = newDrive;
                    f.FolderName = newFolderPath;
                }
                //! non-existing folder
                else
                {
                    mediaLib.ForceFolder(newDrive, newFolderPath);
                }
            }
        }

        /// <summary>
        /// Uses the containing directory, e.g. "D:\Photos\a.jpg" gives drive "D:" and folder
        /// "\Photos\". It acts only if the old drive, the old folder, the file and the new drive
        /// all exist; the file's name, extension, folder and folder key are then reset to the
        /// target.
        /// </summary>
        static private void ExecRenameOrMoveFile_onMediaLib(MediaLibrary mediaLib, string newFullPath, string oldFullPath)
        {
            string oldDrivePath = oldFullPath.Substring(0, 2);
            string oldFolderPath = System.IO.Path.GetDirectoryName(oldFullPath).Substring(2) + @"\";

            string newDrivePath = newFullPath.Substring(0, 2);
            string newFolderPath = System.IO.Path.GetDirectoryName(newFullPath).Substring(2) + @"\";

            Drive oldDrive = mediaLib.FindConnectedDrive(oldDrivePath);
            if (oldDrive != null)
            {
                Folder oldFolder = oldDrive.GetFolder(oldFolderPath);
                //! existing folder
                if (oldFolder != null)
                {
                    File file = oldFolder.GetFile(new Uri(oldFullPath));

                    if (file != null)
                    {
                        Drive newDrive = mediaLib.FindConnectedDrive(newDrivePath);
                        if (newDrive != null)
                        {
                            Folder newFolder = newDrive.GetFolder(newFolderPath);
                            //! existing folder
                            if (newFolder != null)
                            {
                                file.FileName = System.IO.Path.GetFileNameWithoutExtension(newFullPath);
                                file.Extension = System.IO.Path.GetExtension(newFullPath);
                                file.Folder = newFolder;
                                file.FKFolder = newFolder.PKFolder;


                            }
                            //! non-existing folder
                            else
                            {
                                // When the target folder is not yet in the library, it is forced
                                // into it, and the whole lookup is repeated so that the file
                                // attaches to it.
                                mediaLib.ForceFolder(newDrive, newFolderPath);

                                //! 再帰的に呼んでもいい
                                ExecRenameOrMoveFile_onMediaLib(mediaLib, newFullPath, oldFullPath);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the change in two steps inside the old folder: first a rename, then a move to
        /// the new folder. For example, "D:\A\x.jpg" to "D:\B\y.jpg" renames to "D:\A\y.jpg" and
        /// then moves that path to "D:\B\y.jpg". The comparisons ignore case in the current
        /// culture, so a change in case alone does neither step.
        /// </summary>
        static private void ExecRenameOrMove_onGMDS(string newFullPath, string oldFullPath, bool isDir)
        {
            IGlobalMetadataProvider gmds = Ellemex.Framework.MediaLibrary.MediaLibrary.GlobalMetadataProvider;
            IGlobalStreamThumbnailProvider gTnails = Ellemex.Framework.MediaLibrary.MediaLibrary.GlobalThumbnailProvider;

            string oldFileName = System.IO.Path.GetFileName(oldFullPath);
            string newFileName = System.IO.Path.GetFileName(newFullPath);
            string oldFolderPath = System.IO.Path.GetDirectoryName(oldFullPath);
            string newFolderPath = System.IO.Path.GetDirectoryName(newFullPath);

            bool isRenamed = false;
            if (string.Compare(oldFileName, newFileName, true, System.Globalization.CultureInfo.CurrentCulture) != 0)
            {
                string oldrename_fullpath = oldFolderPath + @"\" + oldFileName;
                string newrename_fullpath = oldFolderPath + @"\" + newFileName;
                IMediaPath renameOldPath = new MediaPath(oldrename_fullpath, isDir);
                IMediaPath renameNewPath = new MediaPath(newrename_fullpath, isDir);

                gmds.Rename(renameOldPath, renameNewPath);
                gTnails.Rename(renameOldPath, renameNewPath);
                isRenamed = true;
            }

            if (string.Compare(oldFolderPath, newFolderPath, true, System.Globalization.CultureInfo.CurrentCulture) != 0)
            {
                string mvold_fullpath = oldFolderPath + @"\";
                if (isRenamed)
                {
                    // After a rename the item already carries its new name in the old folder, so
                    // the move must start from that name.
                    mvold_fullpath = mvold_fullpath + newFileName;
                }
                else
                {
                    mvold_fullpath = mvold_fullpath + oldFileName;
                }
                IMediaPath mvOldPath = new MediaPath(mvold_fullpath, isDir);
                IMediaPath mvNewPath = new MediaPath(newFullPath, isDir);

                gmds.Move(mvOldPath, mvNewPath);
                gTnails.Move(mvOldPath, mvNewPath);
            }
        }

        private void ProcessRename(string fullpath, string oldpath, bool isDir)
        {
            // Runs synchronously on the library adapter, updating the metadata and thumbnail
            // providers before the library entries.
            libraryAdapter.Invoke(mediaLibrary => {

                //! about [SMM thumbnail / gmds]
                ExecRenameOrMove_onGMDS(fullpath, oldpath, isDir);

                //! about [media library]
                if (isDir)
                {
                    ExecRenameOrMoveFolder_onMediaLib(mediaLibrary, fullpath, oldpath);
                }
                else
                {
                    ExecRenameOrMoveFile_onMediaLib(mediaLibrary, fullpath, oldpath);
                }

            }, System.Windows.Threading.DispatcherPriority.Normal);
        }

        protected override bool ProcessChunk()
        {
            lock (completionLock)
            {
                if (this.queryResult != null)
                {
                    // The same lock as the callback, so a chunk sees either no result, or the
                    // result together with asyncCallReturned set; the chunk that drains the
                    // iterator therefore also returns false.
                    IKwikFSChangeItem currResult = this.queryResult.Next();
                    while (currResult != null)
                    {
                        bool isDir = false;
                        string path = currResult.path;
                        string oldpath;
                        // Checked on the new path at processing time, so an item that no longer
                        // exists on disk is handled as a file.
                        if (System.IO.Directory.Exists(path))
                        {
                            isDir = true;
                        }

                        KwikFSChangeType ctype = currResult.ChangeType;
                        switch (ctype)
                        {
                            case KwikFSChangeType.FSChangeRenamed: //! Fall through
                            case KwikFSChangeType.FSChangeRenamedAssumed:
                                path = currResult.path;
                                oldpath = currResult.OldPath;
                                ProcessRename(path, oldpath, isDir);
                                break;

                            default:
                                break;
                        }

                        currResult = this.queryResult.Next();
                        this.processedCounter++;
                    }

                    //! NOTE: Save Refreshing media library
                    libraryAdapter.Invoke(mediaLibrary => {
                            mediaLibrary.Save();
                        }, System.Windows.Threading.DispatcherPriority.Normal);

                    Trace.TraceInformation("NTFS journal monitor reported " + this.processedCounter + " change items.");
                }

                // Returns true while the query is still outstanding; a failed query sets the flag
                // with a null result, so the task ends without processing anything.
                return !this.asyncCallReturned;
            }
        }

        protected override void OnTaskStarted()
        {
            // Clears the previous run's state before the asynchronous query starts, so a restarted
            // task does not reuse an old iterator or count.
            this.queryResult = null;
            this.processedCounter = 0;
            this.asyncCallReturned = false;

            this.kfwDelegate = ntfsWatcherService.QueryNewChanges;
            this.kfwDelegate.BeginInvoke(this.AsyncQueryCompletedCallback, null);
        }

        //! helper
        public void AsyncQueryCompletedCallback(IAsyncResult ar)
        {
            lock (this.completionLock)
            {
                try
                {
                    // EndInvoke rethrows any exception raised by QueryNewChanges; it is traced,
                    // and the flag below is still set, so ProcessChunk can stop.
                    this.queryResult = this.kfwDelegate.EndInvoke(ar);
                }
                catch (Exception ex)
                {
                    Trace.TraceError("NTFS journal query failed: " + ex.Message);
                }
                this.asyncCallReturned = true;
            }
        }
    }
}
