using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Ellemex.FileScannerLib;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.MediaLibrary.FolderManagement;
using Ellemex.Framework.MediaLibrary.Helper;
using Elnolin.IndexingManager;
using Xunit;

namespace Suite.Tests.P029
{
    public class MediaLibraryScanningTests : IDisposable
    {
        // In the user's own folder: LocalFileSystem leaves system folders (the temp folder included) out.
        private readonly string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "p029-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// A folder that the library indexes (as the library options store it) gets its file scan from
        /// StartScanning, then the cleanup runs. The local library is one of the test's own, in a domain
        /// of its own (Mono's WindowsBase lets one thread per domain run Dispatcher.Run). The folder holds
        /// no media file, whose row would ask the Windows shell for the folder's name.
        /// </summary>
        [Fact]
        public void StartScanningScansTheIndexedFolders()
        {
            string folder = Path.Combine(dir, "Pictures");
            Directory.CreateDirectory(folder);
            var domain = AppDomain.CreateDomain("P029Scan", null, AppDomain.CurrentDomain.SetupInformation);
            domain.SetData("dir", dir);
            domain.DoCallBack(ScanIndexedFolders);

            Assert.Equal(new[] { "FileScannerTask " + folder, "CleanupTask" }, (string[])domain.GetData("finished"));
        }

        private static void ScanIndexedFolders()
        {
            string dir = (string)AppDomain.CurrentDomain.GetData("dir");
            MediaLibraries.SetLocalLibrary(() => new OwnLibrary(Path.Combine(dir, "library")));
            MediaLibraries.LocalLibrary.Invoke(library =>
            {
                string folder = Path.Combine(dir, "Pictures");
                library.IndexedFolders.Add(new IndexedFolder { Drive = library.FindConnectedDrive(LibraryPathHelper.GetDriveNamePart(new Uri(folder))), FolderPath = folder });
                library.IndexedFolders.SaveChanges(true);
            });

            var finished = new List<string>();
            var done = new ManualResetEvent(false);
            MediaLibraryIndexingManager.Instance.StateChanged += (sender, e) =>
            {
                if (e.ActiveTasks.Contains(e.ProcessedTask))
                    return;
                var scan = e.ProcessedTask as FileScannerTask;
                finished.Add(e.ProcessedTask.GetType().Name + (scan != null ? " " + scan.RootFolder.LocalPath : ""));
                if (finished.Count == 2)
                    done.Set();
            };
            MediaLibraryIndexingManager.Instance.StartScanning();
            done.WaitOne(60000);
            AppDomain.CurrentDomain.SetData("finished", finished.ToArray());
        }

        private class OwnLibrary : LibraryAdapter
        {
            public OwnLibrary(string storageFolder) : base(storageFolder) { }
        }
    }
}
