/*
 * Brings the media library in line with a list of directories scanned on one drive, as a state
 * machine that advances one step per ProcessChunk call. CreateDirectoryEntries finds or creates a
 * Folder for every directory and keeps only directories whose folder has a saved key.
 * ProcessDirectoryContent handles one directory per call: it links stored File entities to scanned
 * files by name, resets their error state and deletes entities whose files are gone. ProcessFiles
 * handles one file per call, collecting files with fresh metadata into batches of 200 that
 * UpdateMediaLibrary writes. The activeSubTask delegate, the two enumerators and the pending batch
 * are the state carried between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.EntityClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.MediaLibrary.Helper;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.Toolkit;
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;
using File = Ellemex.Framework.MediaLibrary.File;

namespace Ellemex.FileScannerLib
{
    internal sealed class FileScannerProcessDirectories : IDisposable
    {
        #region Constants
        /// <summary>
        /// Batch size: when 200 files have metadata, they are written in one save and a new list is
        /// started.
        /// </summary>
        private const int UpdateDatabaseChunkSize = 200;

        #endregion

        #region Fields
        /// <summary>
        /// Replaced in CreateDirectoryEntries by the directories that ended up with a saved folder.
        /// </summary>
        private IList<DirectoryScanInfo> scannedDirectories;
        private readonly LibraryAdapter libraryAdapter;
        private readonly FileScannerSettings settings;
        /// <summary>
        /// Files whose metadata was read and that still await writing; Dispose sets it to null.
        /// </summary>
        private IList<FileScanInfo> filesReadyForUpdate = new List<FileScanInfo>(UpdateDatabaseChunkSize);
        /// <summary>
        /// Current step; null once all steps are done, and DisplayInfo reports its method name.
        /// </summary>
        private Action activeSubTask;
        private IEnumerator<DirectoryScanInfo> directoryEnumerator;
        private IEnumerator<FileScanInfo> scannedFilesEnumerator;
        private readonly Drive driveEntity;
        private readonly VolumeDescriptor volumeDescriptor;
        private readonly IFileSystem fileSystem;
        #endregion

        #region constructor
        public FileScannerProcessDirectories( LibraryAdapter libraryAdapter
                                            , Drive drive
                                            , IFileSystem fileSystem
                                            , FileScannerSettings settings
                                            , IList<DirectoryScanInfo> scannedDirectories )
        {
            this.scannedDirectories = scannedDirectories;
            this.libraryAdapter = libraryAdapter;
            this.fileSystem = fileSystem;
            this.settings = settings;
            activeSubTask = CreateDirectoryEntries;
            driveEntity = drive;
            // Deserialized once here; GetFolderMediaObjectId uses it to build media paths.
            volumeDescriptor = VolumeDescriptor.Deserialize(drive.VolumeId);
        }
        #endregion
        #region Implementation

        /// <summary>
        /// Returns true after any step runs, even the one that clears activeSubTask, so the call
        /// after the last step returns false. A PathTooLongException from a step is logged and
        /// returns false, but leaves the same step in place for the next call.
        /// </summary>
        internal bool ProcessChunk()
        {
            if (activeSubTask !=null)
            {
                try
                {
                    activeSubTask();
                    return true;
                }
                catch ( PathTooLongException e )
                {
                    Trace.TraceWarning( String.Format( System.Globalization.CultureInfo.InvariantCulture, "Path Is Too Long: {0}", e ) );
                }
            }
            return false;
        }

        private void CreateDirectoryEntries()
        {
            // The whole directory pass runs inside one Invoke and ends with a single Save.
            libraryAdapter.Invoke(mediaLibrary =>
                                      {
                                          foreach (var scannedDirectory in scannedDirectories)
                                          {
                                              try
                                              {
                                                  string folderName = LibraryPathHelper.GetFolderNamePart(driveEntity.DriveName,scannedDirectory.DirectoryInfo.Uri);
                                                  Folder folderEntity = GetFolderQuery(mediaLibrary.Entities,driveEntity.PKDrive,folderName).FirstOrDefault();
                                                  var objectId=GetFolderMediaObjectId(folderName);
                                                  // The directory is skipped; its FolderEntity stays
                                                  // unset, so the filter below removes it.
                                                  if ( objectId == null)
                                                  {
                                                      //spare device on or being plugged-in at scan time will lead to null objectId;
                                                      //which can be fixed by next scanning from the device
                                                      continue;
                                                  }
                                                  // A new folder is created only for directories with
                                                  // files; an empty directory without a stored folder
                                                  // keeps a null entity and is filtered out.
                                                  if ( folderEntity == null && scannedDirectory.Files.Any())
                                                  {
                                                      // Created with key 0; the filter after Save drops
                                                      // any folder whose key is still 0.
                                                      folderEntity = Folder.CreateFolder( 0, driveEntity.PKDrive, folderName
                                                                                        , objectId.FolderId );
                                                      mediaLibrary.Entities.AddToFolder( folderEntity );
                                                  }
                                                  if (folderEntity!=null)
                                                  {
                                                      folderEntity.Drive = driveEntity;
                                                      // Keeps the stored media object folder id equal to
                                                      // the one just looked up.
                                                      if ( folderEntity.MediaObjectFolderId != objectId.FolderId )
                                                      {
                                                          //after last scan, things may have happened, like path-moving
                                                          folderEntity.MediaObjectFolderId = objectId.FolderId;
                                                      }
                                                  }
                                                  scannedDirectory.FolderName = folderName;
                                                  scannedDirectory.FolderEntity = folderEntity;
                                              }
                                              catch (Exception e)
                                              {
                                                  // Only SMM COM and IO-related errors are logged,
                                                  // skipping this directory; any other exception is
                                                  // rethrown.
                                                  if (!e.IsSmmComException() && !e.IsIORelatedException())
                                                  {
                                                      throw;
                                                  }
                                                  Trace.Fail( "CreateDirectoryEntries:" + e.Message );
                                              }
                                          }
                                          mediaLibrary.Save();
                                          // Later steps see only directories whose folder entity
                                          // exists and has a non-zero key.
                                          scannedDirectories = scannedDirectories.Where(item => item.FolderEntity != null && item.FolderEntity.PKFolder != 0).ToList();
                                      });

            directoryEnumerator = scannedDirectories.GetEnumerator();

            activeSubTask = ProcessDirectoryContent;
        }

        /// <summary>
        /// Selects the folders on one drive with exactly this folder name; the caller takes the
        /// first match or null.
        /// </summary>
        static readonly QueryAdapter2<Entities, long, string, IQueryable<Folder>> GetFolderQuery = new QueryAdapter2<Entities, long, string, IQueryable<Folder>>(
            (entities, driveKey, folderName) => from folder in entities.Folder
                                                where folder.FKDrive == driveKey
                                                where folder.FolderName == folderName
                          select folder);

        private MediaObjectId GetFolderMediaObjectId(string folderName)
        {
            // When the library does not store names plainly, the folder name is URI-unescaped
            // first, for example "My%20Videos" becomes "My Videos".
            if (!LibraryAdapter.IsNamePlainInDatabase(libraryAdapter.SupportedFeatures))
            {
                try
                {
                    folderName = Uri.UnescapeDataString(folderName);
                }
                catch (UriFormatException)
                {
                    Trace.Fail("Can not get FolderMediaObjectId from " + folderName);
                    // Null makes CreateDirectoryEntries skip this directory.
                    return null;
                }
            }

            IMediaPath mediaPath = MediaPath.CreateFromWindowsPath(volumeDescriptor, folderName, true);
            return Ellemex.Framework.MediaLibrary.MediaLibrary.ObjectIdPathMapper.GetObjectId(mediaPath);
        }

        private void ProcessDirectoryContent()
        {
            // After the last directory, the next step walks every file of every kept directory.
            if (!directoryEnumerator.MoveNext())
            {
                scannedFilesEnumerator = GetFileItems(scannedDirectories).GetEnumerator();
                activeSubTask = ProcessFiles;
            }
            else
            {
                DirectoryScanInfo scannedDirectory = directoryEnumerator.Current;
                var folderEntity = scannedDirectory.FolderEntity;
                if ( folderEntity != null )
                {
                    libraryAdapter.Invoke(mediaLibrary =>
                      {
                          // Keys are FileName plus Extension, compared without case, and are
                          // matched against the scanned file's Name. If Extension holds ".mp4",
                          // the entity "Clip" matches a scanned "CLIP.MP4". ToDictionary throws if
                          // two stored files produce the same key.
                          var filesInDir = mediaLibrary.Entities.File.Where(file => file.FKFolder == folderEntity.PKFolder)
                              .ToDictionary(file => file.FileName + file.Extension, StringComparer.OrdinalIgnoreCase);

                        if (filesInDir == null)
                          {
                              return;
                          }
                          int numMatch = 0;
                          int numUpdated = 0;
                          foreach (var fileInfo in scannedDirectory.Files)
                          {
                              File file;
                              if (filesInDir.TryGetValue(fileInfo.FileInfo.Name, out file))
                              {
                                  // A stored file seen again on disk gets its error state reset to
                                  // Normal.
                                  if ( file.ErrorState != ErrorState.Normal )
                                  {
                                      file.ErrorState =ErrorState.Normal;
                                      numUpdated++;
                                  }
                                  file.Folder = scannedDirectory.FolderEntity;
                                  // Linking the entity lets Metadata compare size and time, and
                                  // makes UpdateMediaLibrary update the entity instead of creating
                                  // one.
                                  fileInfo.FileEntity = file;
                                  numMatch++;
                              }
                          }
                          // Fewer matches than stored files means some entities have no file on
                          // disk; for example, 5 stored and 3 matched leaves 2 to delete.
                          if (numMatch != filesInDir.Count)
                          {
                              //delete who have been removed
                              var entitiesInDir = scannedDirectory.Files.Select(fileInfo => fileInfo.FileEntity).Where(fileEntity => fileEntity != null);
                              // Stored entities that no scanned file was linked to.
                              var toDelete = filesInDir.Values.Except(entitiesInDir).ToArray();
                              foreach ( var file in toDelete ) {
                                  mediaLibrary.Entities.DeleteObject(file);
                              }
                          }

                          // Saves only when something was deleted or an error state was reset.
                          if ( numMatch != filesInDir.Count || numUpdated > 0 ) {
                              mediaLibrary.Save();
                          }
                      });
                }
            }
        }

        private void ProcessFiles()
        {
            // At the end, the last partial batch is written and the task finishes.
            if (!scannedFilesEnumerator.MoveNext())
            {
                UpdateMediaLibrary( filesReadyForUpdate );
                activeSubTask = null;
            }
            else
            {
                FileScanInfo currentFile = scannedFilesEnumerator.Current;
                IFileInfo fileInfo = currentFile.FileInfo;
                // Files judged too small by length and by the media kind guessed from the
                // extension are skipped before any metadata is read.
                if (settings != null && settings.IsTooSmall(fileInfo.Length, FileExtensions.GuessMediaKindByExtension(fileInfo.Extension)))
                {
                    return;
                }
                MetadataProvider metadata = null;
                try
                {
                    // May read the metadata now; exceptions other than OutOfMemoryException
                    // propagate out of ProcessChunk unless they are PathTooLongException.
                    metadata = currentFile.Metadata;
                }
                catch (OutOfMemoryException e)
                {
                    if (fileInfo != null && fileInfo.Uri != null) {
                       Trace.TraceWarning("OutOfMemoryException occurs when extracting metadata from " + fileInfo.Uri.ToString());
                    }
                    Trace.TraceWarning(e.Message);
                    Trace.TraceWarning(e.StackTrace);
                }
                // Metadata is null for unchanged known files, failed reads and offline drives, so
                // those files are not queued.
                if (metadata != null && filesReadyForUpdate != null)
                {
                    filesReadyForUpdate.Add(currentFile);
                    // For example, adding the 200th file writes the batch and starts an empty one.
                    if (filesReadyForUpdate.Count >= UpdateDatabaseChunkSize)
                    {
                        UpdateMediaLibrary(filesReadyForUpdate);
                        filesReadyForUpdate = new List<FileScanInfo>(UpdateDatabaseChunkSize);
                    }
                }
                else if ( currentFile.IsOffline )
                {
                    // An offline file ends the pass at once; files already queued in an unfilled
                    // batch are not written on this path.
                    activeSubTask = null;    
                }
            }
        }

        /// <summary>
        /// Writes one batch in a single Invoke and Save. Files without an entity get a new File
        /// entity unless they are too small, protected, no longer exist or have no name part. Both
        /// new and existing entities then take the metadata.
        /// </summary>
        private void UpdateMediaLibrary(IList<FileScanInfo> filesToProcess)
        {
            if (filesToProcess == null || !filesToProcess.Any())
            {
                return;
            }

            IList<FileScanInfo> addedFiles = new List<FileScanInfo>();

            libraryAdapter.Invoke(mediaLibrary =>
            {
                foreach (FileScanInfo fileScanInfo in filesToProcess)
                {
                    File fileEntity = fileScanInfo.FileEntity;
                    // Returns the metadata cached during ProcessFiles, so it is not read again.
                    var metadata = fileScanInfo.Metadata;
                if (metadata != null)
                {
                    if (fileEntity == null)
                    {
                        // A second size check, this time using the metadata.
                        if (settings != null && settings.IsTooSmall(metadata))
                        {
                            continue;
                        }
                        if ((metadata.IsProtectedContent != null)
                            && metadata.IsProtectedContent.Value)
                        {
                            continue;
                        }

                        IFileInfo fileInfo = fileScanInfo.FileInfo;

                        // The file vanished after it was scanned.
                        if ( !fileInfo.Exists )  {
                          continue;
                        }

                        var directoryScanInfo = fileScanInfo.Owner;
                        var folder = directoryScanInfo.FolderEntity;
                        var smmName = LibraryPathHelper.GetFileNamePart(fileInfo.Uri);
                        // With an empty name part, no entity is created and fileEntity stays null,
                        // so no metadata is copied.
                        if (!String.IsNullOrEmpty(smmName))
                        {
                            var extension= fileInfo.Extension;
                            // The folder is set because the owner directory passed the filter in
                            // CreateDirectoryEntries.
                            var folderKey= folder.PKFolder;


              // Created with key 0 and stamped with local DateTime.Now, while file times use UTC.
              fileEntity = File.CreateFile(0, folderKey, smmName, extension, fileInfo.Length,
                                fileInfo.LastWriteTimeUtc, fileInfo.CreationTimeUtc,
                                metadata.MediaKind.ToString(), fileSystem.GetLocalizedFolderName(directoryScanInfo.DirectoryInfo.Uri),
                                Ellemex.Framework.MediaLibrary.MediaLibrary.GenerateGuid(), DateTime.Now);

                            fileEntity.Folder = folder;
                            fileEntity.Title = smmName;
                            // Files needing an explicit thumbnail start as NotAvailable; others
                            // are marked as cached in memory.
                            fileEntity.ThumbnailState = (fileEntity.NeedsExplicitThumbnail) ? ThumbnailState.NotAvailable : ThumbnailState.AvailableInInMemoryCache;

                          mediaLibrary.Entities.AddToFile(fileEntity);
                          fileScanInfo.FileEntity = fileEntity;
                                addedFiles.Add(fileScanInfo);
                        }
                    }
                    if (fileEntity != null)
                    {
                        fileEntity.UpdateMetadataFrom(metadata);
                       }
                }
                }

                mediaLibrary.Save();

                // Tags are added after Save, and only for files created in this batch.
                if (!addedFiles.IsNullOrEmpty())
                {
                    var filesAndMetadataForTags = addedFiles.Select(item => new KeyValuePair<File,MetadataProvider>(item.FileEntity,item.Metadata));
                    mediaLibrary.AddTagsToFiles(filesAndMetadataForTags);
                }
            });

        }

        /// <summary>
        /// Lazily yields files directory by directory, in list order.
        /// </summary>
        private IEnumerable<FileScanInfo> GetFileItems(IList<DirectoryScanInfo> directoryItemsToProcess)
        {
            foreach ( DirectoryScanInfo directoryItem in directoryItemsToProcess ) {
                foreach ( FileScanInfo fileItem in directoryItem.Files ) {
                    yield return fileItem;
                }
            }
        }

        public void Dispose()
        {
            if ( directoryEnumerator != null ) {
                directoryEnumerator.Dispose();
                directoryEnumerator = null;
            }
            if (scannedFilesEnumerator != null)
            {
                scannedFilesEnumerator.Dispose();
                scannedFilesEnumerator = null;
            }
            // With the batch null, ProcessFiles queues nothing and UpdateMediaLibrary returns at
            // once.
            filesReadyForUpdate = null;
        }

        /// <summary>
        /// Name of the current step, or "?" once finished.
        /// </summary>
        public string DisplayInfo()
        {
            if (activeSubTask != null)
            {
              return activeSubTask.Method.Name;
            }
            else
            {
                return "?";
            }

        }

        #endregion
    }
}
