using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.MediaLibrary.Helper;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Ellemex.Framework.Toolkit;
using EvdaZa.Extensions;
using Task=Ellemex.Framework.SmmBasics.Task;
using Ellemex.MediaLibrary;

namespace Ellemex.FileScannerLib
{
    /// <summary>
    /// Performs a command to update the media database by adding/updating files.
    /// </summary>
    public class UpdateFilesTask : UpdateTask
    {
        /// <summary>
        /// The number of files the task should process within one chunk. This value is the number of files used
        /// to lookup files in the database.
        /// </summary>
        /// <remarks>Chunks are processed directly after the respective DB query. This is done
        /// in order to keep the query independent of the UI.</remarks>
        private const int lookupChunkSize = 256;

        /// <summary>
        /// The number of files the task should process within one chunk.
        /// </summary>
        /// <remarks>Chunks are processed directly after the respective DB query. This is done
        /// in order to keep the query independent of the UI. After this number of files is processed 
        /// the metadata is inserted into the database.</remarks>
        private const int updateChunkSize = 32;

        /// <summary>
        /// The subtask which is currently active. Is set to null when the task is complete.
        /// </summary>
        private Action activeSubTask;

        /// <summary>
        /// An enumerator if we are in the state that we have to process the files.
        /// </summary>
        private IEnumerator<FileUpdateInfo> processEnumerator;

        /// <summary>
        /// List of files that have actually changed and has to be updated (i.e. metadata has to be extracted and inserted
        /// into the database).
        /// </summary>
        private readonly List<FileUpdateInfo> filesToProcess = new List<FileUpdateInfo>();

        private readonly FileScannerSettings fileScannerSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateFilesTask"/> class.
        /// </summary>
        /// <param name="libraryAdapter">The library adapter.</param>
        /// <param name="drive">The drive.</param>
        /// <param name="files">The files to update.</param>
        /// <param name="fileScannerSettings">The file scanner settings.</param>
        public UpdateFilesTask(LibraryAdapter libraryAdapter, IFileSystem fileSystem, Drive drive,
            IEnumerable<FileUpdateInfo> files, FileScannerSettings fileScannerSettings)
            : base(libraryAdapter, fileSystem, drive, files)
        {
            if (fileScannerSettings == null)
                throw new ArgumentNullException("fileScannerSettings");
            this.fileScannerSettings = fileScannerSettings;
            // The task runs as a state machine: LookupFiles, then ExtractMetaData, then null when
            // finished.
            activeSubTask = LookupFiles;
        }

        /// <summary>
        /// Processes the next chunk of work.
        /// </summary>
        /// <returns><c>true</c> if further work exists, otherwise <c>false</c></returns>
        protected override bool ProcessChunk()
        {
            if (activeSubTask != null)
            {
                activeSubTask();
                // Reports more work even when the sub task just set itself to null; the following
                // call then returns false.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Splits the files that have to be processed by us in two classes:
        ///	1.) These that are folders => we create a FileScannerTask to process subfolders and files.
        ///	2.) These that might be added to the media library, we try to find them and fetch their
        ///		metadata in the next step.
        /// </summary>
        private void LookupFiles()
        {
            // Take the next files
            var files = FileUpdateInfoEnumerator.Take(lookupChunkSize);
            // Each call handles one lookup chunk; the call that finds the source exhausted
            // switches to metadata extraction.
            if (files.Any())
            {
                // Handle all cases that we are acting on a folder.
                var folders = files.Where(
                    item => FileSystem.DirectoryExists(item.FileUri)
                )
                    .ToArray();
                foreach (var folder in folders)
                {
                    // Folders are handed to a separate scanner task on the owner instead of being
                    // processed here.
                    Owner.Add(
                        new FileScannerTask(LibraryAdapter, Drive, folder.FileUri, FileSystem, fileScannerSettings)
                    );
                }

                // then process all files we can handle in our media library.
                var applicableFiles = files
                    .Except(folders)
                    .Where(file =>
                            file.FileUri.LocalPath.IsSupported()
                    )
                    .ToArray();

                try
                {
                    // group the files by the folder
                    var filesByFolder = applicableFiles.GroupBy(
                        item => LibraryPathHelper.GetFolderNamePart(Drive.DriveName, FileSystem.GetDirectoryName(item.FileUri))
                        );

                    // lookup the relevant files
                    // we need to access the MediaLibrary directly here because of performance reasons
                    LibraryAdapter.Invoke(mediaLibrary =>
                            // process the files, group by folder
                            {
                                foreach (var filesInFolder in filesByFolder)
                                {
                                    // we do not want to create files in a folder that does not yet exist
                                    // in the library, we there for need a reference to the folder or null
                                    var folder = Drive.GetFolder(filesInFolder.Key);

                                    // process the files
                                    foreach (var fileUpdateInfo in filesInFolder)
                                    {
                                        try
                                        {
                                            // get the file information via our handler
                                            var fileInfo = FileSystem.GetFileInfo(fileUpdateInfo.FileUri);
                                            // A null file info means the file is gone, so it is
                                            // not queued.
                                            if (fileInfo != null)
                                            {
                                                // check if we found the folder
                                                if (folder != null)
                                                {
                                                    // so we found the folder, now try to fetch a file
                                                    var file = folder.GetFile(fileUpdateInfo.FileUri);

                                                    // check if we found a file
                                                    if (file != null)
                                                    {
                                                        // Unchanged size and write time, or a source that is
                                                        // still being written, means there is nothing to do
                                                        // for this file.
                                                        if (file.IsSourceUpdating
                                                            || (file.FileSize == fileInfo.Length
                                                                && file.FileModificationTime == fileInfo.LastWriteTimeUtc))
                                                            continue; // looks like we have a match, file size and date time matches our record so skip it

                                                        // Links the entities to this drive and folder so the
                                                        // later update works on a fully connected file.
                                                        folder.Drive = Drive;
                                                        file.Folder = folder;
                                                        fileUpdateInfo.FileEntity = file;
                                                    }
                                                }

                                                // and add the file for further processing
                                                filesToProcess.Add(fileUpdateInfo);
                                            }
                                        } catch (Exception ex)
                                        {
                                            // An IO failure skips only this file; the rest of the
                                            // folder is still looked up.
                                            if (!ex.IsIORelatedException())
                                                throw;
                                        }
                                    }
                                }
                            }
                            );
                }
                catch (Exception ex)
                {
                    // Only COM and IO failures are swallowed, so one bad chunk does not stop
                    // scanner initialization.
                    if (!ex.IsSmmComException() && !ex.IsIORelatedException())
                        throw;

                    // without this exception the task and scanner initialization wont be completed 
                    Trace.Fail("LookupFiles:" + ex.Message);
                }
            }
            else
            {
                if (filesToProcess.Any())
                {
                    // Extraction walks a list that is complete at this point; nothing is added to
                    // it once lookup is done.
                    processEnumerator = filesToProcess.GetEnumerator();
                    // Switching here means extraction starts on the next ProcessChunk call, not
                    // during this one.
                    activeSubTask = ExtractMetaData;
                }
                else
                {
                    activeSubTask = null;
                }
            }
        }

        /// <summary>
        /// Extracts all remaining metadata.
        /// </summary>
        private void ExtractMetaData()
        {
            // read the next N files
            // N is limited to avoid very long service transaction, it could be big for some files
            var files = processEnumerator.Take(updateChunkSize);
            // Chunks of 32 keep each database transaction short, because metadata for a single
            // file can be large.
            if (files.Any())
            {
                foreach (var fileUpdateInfo in files)
                {
                    var metadata = MetadataProvider.Create(fileUpdateInfo.FileUri);
                    // Files with MediaKind.None keep null metadata and are dropped from the update
                    // below.
                    if (metadata.MediaKind != MediaKind.Unspecified)
                        fileUpdateInfo.Metadata = metadata;
                }

                // as long as we have valid meta data this file
                // should be added to the media library. 
                UpdateMediaLibrary(files.Where(
                    file => file.Metadata != null
                    ));
            }
            else
            {
                // we are done processing :)
                processEnumerator.Dispose();
                processEnumerator = null;

                // A null sub task makes ProcessChunk return false and ends the task.
                activeSubTask = null;
            }
        }

        /// <summary>
        /// Updates the media library.
        /// </summary>
        /// <param name="fileUpdateInfos">The file update infos.</param>
        private void UpdateMediaLibrary(IEnumerable<FileUpdateInfo> fileUpdateInfos)
        {
            LibraryAdapter.Invoke(mediaLibrary =>
                // process the files, group by folder
                {
                    // we want to avoid adds/updates in read-only libraries (e.g. AutoMedia)
                    if (mediaLibrary.IsReadOnly)
                        return;

                    // Tags are applied only after Save, once the new files exist in the database.
                    var tagsForFileQueue = new List<KeyValuePair<File, MetadataProvider>>();
                    // only process new files with matching metadata that are not too small
                    var fileUpdateInfosForRecord = fileUpdateInfos.Where(item => !(item.FileEntity != null || fileScannerSettings.IsTooSmall(item.Metadata)));
                    try
                    {
                        var filesByFolder = fileUpdateInfosForRecord.GroupBy(item =>
                                                                             LibraryPathHelper.GetFolderNamePart(Drive.DriveName, FileSystem.GetDirectoryName(item.FileUri)));

                        foreach (var filesInFolder in filesByFolder)
                        {
                            // we force the creation of the folder
                            var folder = mediaLibrary.ForceFolder(Drive, filesInFolder.Key);

                            // for each files we now create a file in the database
                            foreach (var fileUpdateInfo in filesInFolder)
                            {
                                var file = AddFile(mediaLibrary, folder, fileUpdateInfo);
                                // AddFile returns null when the file vanished since lookup; such
                                // files get no tags.
                                if (file != null)
                                {
                                    tagsForFileQueue.Add(new KeyValuePair<File, MetadataProvider>(file, fileUpdateInfo.Metadata));
                                }
                            }
                        }

                        // update all existing files
                        var existingFiles = fileUpdateInfos.Where(item => item.FileEntity != null);
                        // Existing files are updated before the single Save, so adds and updates
                        // are saved together.
                        foreach (var fileUpdateInfo in existingFiles)
                            UpdateFile(mediaLibrary, fileUpdateInfo);

                        // save changes to the database
                        mediaLibrary.Save();

                        if (tagsForFileQueue.Any())
                        {
                            mediaLibrary.AddTagsToFiles(tagsForFileQueue);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only COM and IO failures are swallowed; the chunk's changes may then be
                        // partly unsaved.
                        if (!ex.IsSmmComException() && !ex.IsIORelatedException())
                            throw;

                        // without this exception the task and scanner initialization wont be completed 
                        Trace.Fail("UpdateMediaLibrary:" + ex.Message);
                    }
                }
                );
        }

        /// <summary>
        /// Adds a file to the given folder.
        /// </summary>
        /// <remarks>This is a factory method for file instances and initializes all default properties.</remarks>
        /// <param name="mediaLibrary">The media library where this operation takes place..</param>
        /// <param name="folder">The folder to add the file to.</param>
        /// <param name="fileUpdateInfo">The file update information.</param>
        /// <returns>
        /// A newly created file instance.
        /// </returns>
        private Framework.MediaLibrary.File AddFile(Framework.MediaLibrary.MediaLibrary mediaLibrary, Folder folder, FileUpdateInfo fileUpdateInfo)
        {
            // Reads the file info again because the file may have changed or vanished since
            // lookup.
            var fileInfo = FileSystem.GetFileInfo(fileUpdateInfo.FileUri);
            if (fileInfo == null)
                return null;

            var parentDir = FileSystem.GetDirectoryName(fileInfo.Uri);
            var name = LibraryPathHelper.GetFileNamePart(fileInfo.Uri);
            // Id 0 is a placeholder; the real key is assigned when the entity is saved.
            File file = global::Ellemex.Framework.MediaLibrary.File.CreateFile(
                0, // represents an invalid id at this point
                folder.PKFolder,
                LibraryPathHelper.GetFileNamePart(fileUpdateInfo.FileUri),
                LibraryPathHelper.GetExtensionPart(fileUpdateInfo.FileUri),
                fileUpdateInfo.Metadata.FileSize,
                fileInfo.LastWriteTimeUtc,
                fileInfo.CreationTimeUtc,
                fileUpdateInfo.Metadata.MediaKind.ToString(), // calling ToString to get a string value
                FileSystem.GetLocalizedFolderName(parentDir),
                Framework.MediaLibrary.MediaLibrary.GenerateGuid(),
                DateTime.Now
            );

            // sync file and folder
            file.Folder = folder;

            file.Title = name;
            // Only files that need an explicit thumbnail start as NotChecked; all others are
            // marked Available right away.
            file.ThumbnailState = file.NeedsExplicitThumbnail ? ThumbnailState.NotChecked : ThumbnailState.Available;

            // update the metadata
            file.UpdateMetadataFrom(fileUpdateInfo.Metadata);

            // Added to the context only; AddFile itself does not save.
            mediaLibrary.Entities.AddToFile(file);

            return file;
        }

        private void UpdateFile(Framework.MediaLibrary.MediaLibrary mediaLibrary, FileUpdateInfo fileUpdateInfo)
        {
            var fileInfo = FileSystem.GetFileInfo(fileUpdateInfo.FileUri);
            if (fileInfo == null)
                return;

            var file = fileUpdateInfo.FileEntity;

            // A changed file needs its thumbnail checked again.
            file.ThumbnailState = ThumbnailState.NotChecked;
            file.FileModificationTime = fileInfo.LastWriteTimeUtc;

            // update the metadata
            file.UpdateMetadataFrom(fileUpdateInfo.Metadata);

            // if a file is changed we have to manage tag updates
            // because there are some reference to file inside
            // the database with FK clause
            if (file.MediaKind == MediaKind.Video || file.MediaKind == MediaKind.Music)
            {
                // should only remove corresponding TagFile
                Tag.UpdateOneFileTag(mediaLibrary, file, fileUpdateInfo.Metadata.Tags);
            }

            // update file header
            file.Guid = Framework.MediaLibrary.MediaLibrary.GenerateGuid();
            // A new Guid and state mark the file header as rewritten after the content changed.
            file.State = FileStates.NoAdditionalFilesToWrite;


            // Remove MI error state (fix bugs with MediaInfo and corrupted mp3 in CD)
            if (file.ErrorState != (byte)FileErrorStates.NoError)
            {
                // Unhides files that were hidden because of an earlier error, then clears the
                // error.
                if (file.IsHidden.HasValue && file.IsHidden.Value)
                {
                    file.IsHidden = false;
                }
                file.ErrorState = (byte)FileErrorStates.NoError;
            }
        }

        /// <summary>
        /// Returns a <see cref="T:System.String" /> that represents the current <see cref="T:System.Object" />.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String" /> that represents the current <see cref="T:System.Object" />.
        /// </returns>
        public override string ToString()
        {
            // Appends the active sub task name; shows "?" once the task has finished.
            return string.Format(CultureInfo.InvariantCulture, "{0} [{1}]", base.ToString(),
                activeSubTask != null ? activeSubTask.Method.Name : "?");
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// 	<c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Also disposes the extraction enumerator when the task is disposed before finishing.
            base.Dispose(disposing);

            if (processEnumerator != null)
            {
                processEnumerator.Dispose();
                processEnumerator = null;
            }
        }
    }
}
