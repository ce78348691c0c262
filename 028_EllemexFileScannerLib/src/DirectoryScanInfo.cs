/*
 * Holds the in-memory results of a directory scan. DirectoryScanInfo wraps a scanned directory and
 * builds one FileScanInfo per file, each pointing back to it as Owner. FolderName and FolderEntity
 * are filled in afterwards by the directory processing. FileScanInfo reads a file's metadata
 * lazily on first access and caches it. It reads only when the file has no library entity, or when
 * the entity's size or UTC write time differs from the disk. IO and SMM COM errors are caught, and
 * a drive that is not ready marks the file offline so no further reads are tried.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.MediaLibrary.Helper;
using Ellemex.Framework.Toolkit;
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;
using File = Ellemex.Framework.MediaLibrary.File;

namespace Ellemex.FileScannerLib
{
    internal class DirectoryScanInfo
    {
        public DirectoryScanInfo(IDirectoryInfo directoryInfo, IEnumerable<IFileInfo> fileInfos)
        {
        DirectoryInfo = directoryInfo;
            // ToArray creates the FileScanInfo objects once, so FileEntity values set on them
            // later persist; a lazy Select would build new objects on each enumeration.
            Files = fileInfos.Select(fileInfo => new FileScanInfo(fileInfo, this)).ToArray();

      }

        public IDirectoryInfo DirectoryInfo { get; set; }
        public string FolderName { get; set; }
        public Folder FolderEntity { get; set; }
        public IList<FileScanInfo> Files { get; set; }
    }

    internal class FileScanInfo
    {
        /// <summary>
        /// Cached metadata; stays null until a read succeeds.
        /// </summary>
        MetadataProvider metaData;
        /// <summary>
        /// Once true, Metadata returns null without reading again.
        /// </summary>
        bool isOffline = false;
        public FileScanInfo(IFileInfo fileInfo, DirectoryScanInfo owner )
        {
            FileInfo = fileInfo;
            Owner = owner;
        }

        public DirectoryScanInfo Owner { get; private set; }
        public IFileInfo FileInfo { get; private set; }
        public File FileEntity { get; set; }

        public MetadataProvider Metadata
        {
            get
            {
                if (metaData == null && !isOffline)
                {   //it is possible the movie is not changed since last scan and metadata already exist, then always need to check file logic
                    var fileInfo = FileInfo;
                    File file = FileEntity;
                    // Example: an entity with the same size and write time as the disk file yields
                    // null, so an unchanged, known file produces no metadata.
                    if (file == null || (file.FileSize != fileInfo.Length || file.FileModificationTime != fileInfo.LastWriteTimeUtc))
                    {
                        try
                        {
                            metaData = MetadataProvider.Create(fileInfo.Uri, true, false);
                        }
                        catch (Exception e)
                        {
                            // Only SMM COM and IO-related errors are handled here; any other
                            // exception propagates to the caller.
                            if (!e.IsSmmComException() && !e.IsIORelatedException()) {
                                throw;
                            }
                            // With the drive ready, the failure goes to Trace.Fail and metaData
                            // stays null, so the next access tries again.
                            if (fileInfo.IsDriveReady)
                            {
                                Trace.Fail("failed to get metadata:" + e.ToString());
                            }
                            else {
                                isOffline=true;
                            }
                        }
                    }
                }
                return metaData;
            }
        }

      public bool IsOffline { get { return isOffline; } }
    }

}
