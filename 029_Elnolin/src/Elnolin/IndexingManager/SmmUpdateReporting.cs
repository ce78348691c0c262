using System;
using System.Collections.Generic;
using System.Linq;
using Ellemex.MediaLibrary;
using Ellemex.MediaLibrary.SmmComponents;
using System.Diagnostics;
using System.IO;
using EvdaZa.Helper;
using Ellemex.Framework.MediaLibrary.Helper;
using Ellemex.Framework.MediaLibrary.Extensions;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.MediaLibrary.FolderManagement;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmBasics;
using EvdaZa.Extensions;
using Ellemex.FileScannerLib;

namespace Elnolin.IndexingManager
{
    /// <summary>
    /// Removes stored metadata and thumbnails when indexed items are deleted, but holds them back
    /// for folders that cannot be resolved yet and renames them when items move.
    /// </summary>
    public class SmmUpdateReporting
    {
        // folders for which identifiers could not be read yet (e.g. due to lack of authorization)
        // and therefore metadata of the files did not get deleted, yet
        private HashSet<string> protectedFolders = new HashSet<string>();

        public SmmUpdateReporting(LibraryAdapter libraryAdapter)
        {
            if (libraryAdapter == null)
            {
                throw new ArgumentNullException("libraryAdapter");
            }

            // The handler stays subscribed for the adapter's lifetime, because nothing
            // unsubscribes it.
            libraryAdapter.FilesChanged += new EventHandler<MediaLibraryFilesChangedEventArgs>(MediaLibrary_FilesChanged);
        }

        private void MediaLibrary_FilesChanged(object sender, MediaLibraryFilesChangedEventArgs e)
        {
            if (e.Deleted.Any())
            {
                // The URIs are copied into an array before queueing, so the background work does
                // not enumerate the event arguments after the handler has returned.
                Uri[] fileUris = e.Deleted.Select(file => file.Uri).ToArray();

                // do the following on a background thread
                SimpleTaskThreadPool.QueueUserWorkItem(
                    delegate()
                    {
                        // create list of IMediaPath
                        List<IMediaPath> affectedFiles = new List<IMediaPath>();

                        foreach (Uri uri in fileUris)
                        {
                            // check the affected uris if it looks like an UPnP/DeviceIo path
                            // -> if so check if it is contained in a protected folder, this means the folder contents
                            // does not have an identifier (yet) and the root folder should be protected again
                            if (uri.IsFile)
                            {
                                // if uri is not on a device (protocol=XXX) ignore it, because these uris are stored in
                                // protectedFolders as local paths (just the localized folder name part of a path without its parent)
                                lock (protectedFolders)
                                {
                                    if (protectedFolders.Any(folder => uri.LocalPath.StartsWith(folder, StringComparison.OrdinalIgnoreCase)))
                                    {
                                        continue;
                                    }
                                }
                            }

                            try
                            {
                                // A URI that cannot become a MediaPath is dropped, and the
                                // remaining files are still processed.
                                affectedFiles.Add(new MediaPath(uri, false));
                            }
                            catch (MediaPathException)
                            {
                                // ignore media path exceptions
                            }
                        }

                        if (affectedFiles.Any())
                        {
                            // delete gmd
                            GlobalMetadataProvider.DeleteRange(affectedFiles);

                            // delete thumbnails
                            IEnumerable<MediaObjectId> objectIds = PathMapper.GetObjectIds(affectedFiles);

                            try
                            {
                                // The first thumbnail failure stops the loop, so the remaining
                                // thumbnails are left in place.
                                foreach (MediaObjectId objectId in objectIds)
                                {
                                    GlobalStreamThumbnailProvider.Delete(objectId);
                                }
                            }
                            catch (Ellemex.Framework.SmmBasics.ThumbnailProviderException ex)
                            {
                                MediaLibraries.ProcessSmmException(ex);
                            }
                        }
                    });
            }
        }

        public void ReportDeletedFolder(IndexedFolder folder)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            // if the folder still exists or its drive is not connected
            // -> protect it
            if (Directory.Exists(folder.FolderPath) == true || folder.Drive.IsConnected == false)
            {
                // SMM renames GMD at indexing at later point in time for this folder
                lock (protectedFolders)
                {
                    protectedFolders.Add(folder.FolderPath);
                }
            }
            else
            {
                // remove trailing directory, because it fails if not removed
                string localizedFolderName = LibraryPathHelper.GetLocalFolderNamePart(folder.FolderPath).RemoveTrailingDirectorySeparator();

                // create media path from local volume and localized folder name path
                MediaPath affectedMediaPath = MediaPath.CreateFromWindowsPath(VolumeDescriptor.Deserialize(folder.Drive.VolumeId), localizedFolderName, true);

                // delete metadata
                GlobalMetadataProvider.Delete(affectedMediaPath);
            }
        }

        public void ReportNewFolder(IndexedFolder folder)
        {
            string affectedPath;
            // Every protected path starting with the new folder's path is removed. This comparison
            // is ordinal and case-sensitive, unlike the case-insensitive check in the delete
            // handler.
            lock (protectedFolders)
            {
                while ((affectedPath = protectedFolders.FirstOrDefault(path => path.StartsWith(folder.FolderPath, StringComparison.Ordinal))) != null)
                {
                    protectedFolders.Remove(affectedPath);
                }
            }
        }

        public static void ReportRenamedItems(IEnumerable<Ellemex.FileScannerLib.FileUpdateInfo> fileUpdateInfos)
        {
            if (fileUpdateInfos == null)
            {
                throw new ArgumentNullException("fileUpdateInfos");
            }

            foreach (FileUpdateInfo fileUpdateInfo in fileUpdateInfos)
            {
                // Whether the item is a directory is read from the new location, because the old
                // path no longer exists after the rename.
                bool isDirectory = Directory.Exists(fileUpdateInfo.FileUri.LocalPath);

                MediaPath oldMediaPath = new MediaPath(fileUpdateInfo.OldFileUri, isDirectory);
                MediaPath newMediaPath = new MediaPath(fileUpdateInfo.FileUri, isDirectory);

                // if both paths are the same ignore it (this should usually not happen (except volume changes)
                // but it can happen (e.g. trace: "Microsoft.ResourceManagement.Linq.core.mscorlib.dll (Indexed Folder c:\test\)" )
                if (oldMediaPath.Matches(newMediaPath))
                {
                    continue;
                }

                // rename metadata
                try
                {
                    GlobalMetadataProvider.Rename(oldMediaPath, newMediaPath);
                    // If the metadata rename throws, the thumbnail rename is skipped for that
                    // item, but the loop goes on with the next item.
                    GlobalStreamThumbnailProvider.Rename(oldMediaPath, newMediaPath);
                }
                catch (SmmException e)
                {
                    System.Diagnostics.Trace.Fail(e.ToString());
                    MediaLibraries.ProcessSmmException(e);
                }
            }
        }
    }
}
