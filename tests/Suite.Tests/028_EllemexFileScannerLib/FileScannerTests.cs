using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Ellemex.FileScannerLib;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmBasics;
using Elnolin.IndexingManager;
using Xunit;

namespace Suite.Tests.P028
{
    public class FileScannerTests : IDisposable
    {
        // In the user's own folder: LocalFileSystem leaves system folders (the temp folder included) out.
        private readonly string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "p028-" + Guid.NewGuid().ToString("N"));
        private readonly LibraryAdapter library = MediaLibraries.LocalLibrary;
        private readonly IFileSystem fileSystem = new UnixShellFileSystem();

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ScannedMediaFilesAreInTheLibraryAndFollowARename()
        {
            string trip = Path.Combine(dir, "Trip");
            Directory.CreateDirectory(trip);
            foreach (var name in new[] { "a.jpg", "b.mp3", "notes.txt" })
                System.IO.File.WriteAllBytes(Path.Combine(trip, name), new byte[100]);
            string driveName = Path.GetPathRoot(dir).TrimEnd(Path.DirectorySeparatorChar);
            Drive drive = library.Invoke(ml => ml.FindConnectedDrive(driveName));

            Run(new FileScannerTask(library, drive, new Uri(dir), fileSystem, null));
            Assert.Equal(new[] { "a.jpg", "b.mp3" }, FilesIn(trip));
            Assert.Equal(100, library.Invoke(ml => ml.Entities.File.Single(f => f.FileName == "b" && f.Folder != null && f.Folder.Drive == drive).FileSize));

            System.IO.File.Move(Path.Combine(trip, "a.jpg"), Path.Combine(trip, "c.jpg"));
            Run(new RenameEntriesTask(library, fileSystem, drive,
                new[] { new FileUpdateInfo(drive, new Uri(Path.Combine(trip, "c.jpg")), new Uri(Path.Combine(trip, "a.jpg"))) }));
            Assert.Equal(new[] { "b.mp3", "c.jpg" }, FilesIn(trip));
        }

        private string[] FilesIn(string folder)
        {
            string name = folder.Substring(Path.GetPathRoot(folder).Length - 1) + Path.DirectorySeparatorChar;
            return library.Invoke(ml => ml.Entities.File.Where(f => f.Folder != null && f.Folder.FolderName == name)
                .Select(f => f.FileName + f.Extension).OrderBy(n => n).ToArray());
        }

        private void Run(Task task)
        {
            var done = new ManualResetEvent(false);
            task.Completed += (sender, e) => done.Set();
            library.TaskScheduler.Add(task);
            Assert.True(done.WaitOne(60000));
        }
    }

    /// <summary>
    /// 029's LocalFileSystem, but for the localized folder name, which it asks the Windows shell
    /// (absent under Mono) for: here the folder's own name.
    /// </summary>
    internal class UnixShellFileSystem : IFileSystem
    {
        private readonly LocalFileSystem local = LocalFileSystem.Instance;
        public IEnumerable<IDirectoryInfo> GetDirectoriesRecursive(Uri rootFolder) { return local.GetDirectoriesRecursive(rootFolder); }
        public Uri GetDirectoryName(Uri uri) { return local.GetDirectoryName(uri); }
        public string GetLocalizedFolderName(Uri uri) { return Path.GetFileName(uri.LocalPath.TrimEnd('/')); }
        public bool DirectoryExists(Uri uri) { return local.DirectoryExists(uri); }
        public bool FileExists(Uri uri) { return local.FileExists(uri); }
        public IFileInfo GetFileInfo(Uri uri) { return local.GetFileInfo(uri); }
        public bool IsInSystemFolder(Uri uri) { return local.IsInSystemFolder(uri); }
        public bool IsDriveReady(Uri uri) { return local.IsDriveReady(uri); }
    }
}
