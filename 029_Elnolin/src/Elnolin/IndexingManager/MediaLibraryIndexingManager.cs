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
        /// Scans the library's indexed folders on connected drives, a file scan each with all below
        /// it, then removes the stored files (thumbnails) of entries that are gone.
        /// </summary>
        public override void StartScanning()
        {
            StopScanning();

            LibraryAdapter.BeginInvoke(mediaLibrary =>
            {
                var settings = FileScannerSettings;
                foreach (var folder in mediaLibrary.IndexedFolders.Where(folder => folder.Drive != null && folder.Drive.IsConnected).ToList())
                {
                    StartTask(new FileScannerTask(LibraryAdapter, folder.Drive, new Uri(folder.FolderPath), LocalFileSystem.Instance, settings));
                }

                StartTask(new CleanupTask(LibraryAdapter, LocalFileSystem.Instance));
            });
        }
    }
}
