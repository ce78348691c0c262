using System;
using System.Linq;
using Ellemex.FileScannerLib;
using Ellemex.Framework.MediaLibrary;

namespace Elnolin.IndexingManager
{
    /// <summary>
    /// The indexing manager of the local library: its upgrade and scanning tasks run on
    /// MediaLibraries.LocalLibrary.
    /// </summary>
    public sealed class MediaLibraryIndexingManager : IndexingManagerBase
    {
        #region Singleton

        private static readonly MediaLibraryIndexingManager instance;

        public static MediaLibraryIndexingManager Instance
        {
            get { return instance; }
        }

        #endregion

        /// <summary>
        /// The instance is made on the first use of the type, so a program that opens the local
        /// library itself (MediaLibraries.SetLocalLibrary) does so before.
        /// </summary>
        static MediaLibraryIndexingManager()
        {
            instance = new MediaLibraryIndexingManager();
        }

        private MediaLibraryIndexingManager()
        {
        }

        protected override LibraryAdapter LibraryAdapter
        {
            get { return MediaLibraries.LocalLibrary; }
        }

        /// <summary>
        /// Scans again the library's folders on connected drives, each top folder with all below
        /// it, then removes the entries of files that are gone.
        /// </summary>
        public override void StartScanning()
        {
            StopScanning();

            LibraryAdapter.BeginInvoke(mediaLibrary =>
            {
                var settings = FileScannerSettings;
                var folders = mediaLibrary.Entities.Folder.ToList().Where(folder => folder.Drive != null && folder.Drive.IsConnected).ToList();
                var topFolders = folders.Where(folder => !folders.Any(other => other != folder && other.FKDrive == folder.FKDrive &&
                                                                               folder.FolderName.StartsWith(other.FolderName, StringComparison.OrdinalIgnoreCase)));
                foreach (var folder in topFolders)
                {
                    StartTask(new FileScannerTask(LibraryAdapter, folder.Drive, new Uri(folder.Drive.DriveName + folder.FolderName), LocalFileSystem.Instance, settings));
                }

                StartTask(new CleanupTask(LibraryAdapter, LocalFileSystem.Instance));
            });
        }
    }
}
