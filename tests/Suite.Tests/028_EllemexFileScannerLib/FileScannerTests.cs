/*
 * Drives the file scanning tasks end to end against real folders and the shared local library.
 * Each test makes files under its own folder in the user's profile and looks up the connected
 * drive for that folder's root. It then queues tasks through Run, which blocks until a task
 * reports Completed. Results are read back through FilesIn and FileOf, which match Folder rows by
 * the drive-relative name that FolderName derives from a full path. Every task gets
 * UnixShellFileSystem as its file system, and ReopenedLibrary opens a library's storage folder a
 * second time to see what was written to disk.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using Ellemex.FileScannerLib;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmBasics;
using Elnolin.IndexingManager;
using Elnolin.Plugins.FaceRecognition.Helpers;
using Xunit;

namespace Suite.Tests.P028
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own Guid folder and
    /// Dispose removes it afterwards.
    /// </summary>
    public class FileScannerTests : IDisposable
    {
        // In the user's own folder: LocalFileSystem leaves system folders (the temp folder included) out.
        private readonly string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "p028-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The process-wide local library keeps rows from other tests, which is why every lookup
        /// below filters by this test's folder name.
        /// </summary>
        private readonly LibraryAdapter library = MediaLibraries.LocalLibrary;
        private readonly IFileSystem fileSystem = new UnixShellFileSystem();

        public void Dispose()
        {
            // Deletes recursively, so any files and subfolders a test left behind go with the
            // folder.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ScannedMediaFilesAreInTheLibraryAndFollowARename()
        {
            string trip = Path.Combine(dir, "Trip");
            Directory.CreateDirectory(trip);
            foreach (var name in new[] { "a.jpg", "b.mp3", "notes.txt" })
                System.IO.File.WriteAllBytes(Path.Combine(trip, name), new byte[100]);
            // The drive name is the path root without its trailing separator; on Windows, for
            // example, "C:\" becomes "C:".
            string driveName = Path.GetPathRoot(dir).TrimEnd(Path.DirectorySeparatorChar);
            Drive drive = library.Invoke(ml => ml.FindConnectedDrive(driveName));

            Run(new FileScannerTask(library, drive, new Uri(dir), fileSystem, null));
            // notes.txt is written too but is not expected in the library; only the picture and
            // the song are.
            Assert.Equal(new[] { "a.jpg", "b.mp3" }, FilesIn(trip));
            Assert.Equal(100, library.Invoke(ml => FileOf(ml, trip, "b").FileSize));

            System.IO.File.Move(Path.Combine(trip, "a.jpg"), Path.Combine(trip, "c.jpg"));
            // FileUpdateInfo takes the new location first and the old one second, matching the
            // move of a.jpg to c.jpg just above.
            Run(new RenameEntriesTask(library, fileSystem, drive,
                new[] { new FileUpdateInfo(drive, new Uri(Path.Combine(trip, "c.jpg")), new Uri(Path.Combine(trip, "a.jpg"))) }));
            Assert.Equal(new[] { "b.mp3", "c.jpg" }, FilesIn(trip));
        }

        // Media files that a rename brings in without a catalog entry get their tag rows once,
        // however many chunks of 64 the rename takes.
        [Fact]
        public void RenameOverSeveralChunksTagsEachAddedFileOnce()
        {
            string trip = Path.Combine(dir, "Trip");
            Directory.CreateDirectory(trip);
            System.IO.File.WriteAllBytes(Path.Combine(trip, "a.mp3"), new byte[100]);
            Drive drive = library.Invoke(ml => ml.FindConnectedDrive(Path.GetPathRoot(dir).TrimEnd(Path.DirectorySeparatorChar)));
            Run(new FileScannerTask(library, drive, new Uri(dir), fileSystem, null));
            // 70 songs are written on disk and reported as renamed from old0 to old69.mp3, names
            // the library never saw; 70 is one full chunk of 64 plus 6.
            var renames = Enumerable.Range(0, 70).Select(i =>
            {
                string song = Path.Combine(trip, "s" + i + ".mp3");
                System.IO.File.WriteAllBytes(song, new byte[100]);
                return new FileUpdateInfo(drive, new Uri(song), new Uri(Path.Combine(trip, "old" + i + ".mp3")));
            }).ToArray();

            Run(new RenameEntriesTask(library, fileSystem, drive, renames));
            library.Invoke(ml =>
            {
                // Only names starting with "s" are counted, which leaves out a.mp3 from the
                // earlier scan.
                var added = ml.Entities.File.Where(f => f.Folder != null && f.Folder.FolderName == FolderName(trip) && f.FileName.StartsWith("s")).Select(f => f.PKFile).ToArray();
                var rows = ml.Entities.FileTag2.Where(t => added.Contains(t.PrimaryKey)).Select(t => t.PrimaryKey + "/" + t.Tag).ToArray();
                Assert.Equal(70, added.Length);
                // Every added file must have a tag row, and no key and tag pair may occur twice.
                Assert.Equal(70, rows.Select(r => r.Split('/')[0]).Distinct().Count());
                Assert.Equal(rows.Distinct().Count(), rows.Length);
            });
        }

        // The library a scan built is found again by another opening of its file (as by the next
        // program start): its files, their folder tags and thumbnail states, persons and groups.
        [Fact]
        public void ScannedLibraryIsFoundAgainByTheNextOpening()
        {
            string trip = Path.Combine(dir, "Trip");
            Directory.CreateDirectory(trip);
            // A real JPEG is saved for the picture, unlike the zero-filled files, so the thumbnail
            // task has an image to read.
            using (var picture = new Bitmap(64, 48))
                picture.Save(Path.Combine(trip, "a.jpg"), ImageFormat.Jpeg);
            foreach (var name in new[] { "b.mp4", "c.mp3", "notes.txt" })
                System.IO.File.WriteAllBytes(Path.Combine(trip, name), new byte[100]);
            Drive drive = library.Invoke(ml => ml.FindConnectedDrive(Path.GetPathRoot(dir).TrimEnd(Path.DirectorySeparatorChar)));
            // Scanning runs first so the files exist; then the folder tag parser and the thumbnail
            // extraction each run to completion before the next step.
            Run(new FileScannerTask(library, drive, new Uri(dir), fileSystem, null));
            Run(FolderTagExtensions.StartTagParserTask(TagParserTaskType.FolderTagParser));
            Run(new ThumbnailExtractionTask(library, fileSystem, drive, 64));
            long photo = library.Invoke(ml => FileOf(ml, trip, "a").PKFile);
            string person = "Anna " + Guid.NewGuid().ToString("N");
            // Adds a face on the picture by hand under a unique person name, and puts that person
            // into a new group.
            FaceOperations.AddManualFace(photo, "0,0,10,10", person);
            var group = FaceOperations.AddFaceGroup("Family " + person);
            FaceOperations.AddFaceGroupPerson(group.PKGroup, library.Invoke(ml => ml.Entities.Person.Single(p => p.PersonName == person).PKPerson));
            // The shared library is closed before its storage folder is opened again, so the
            // second opening reads only what was saved.
            library.Close();

            new ReopenedLibrary(library.AllFileStorageFolders.First()).Invoke(ml =>
            {
                Assert.Equal(new[] { "a.jpg", "b.mp4", "c.mp3" }, FilesIn(ml, trip));
                var picture = FileOf(ml, trip, "a");
                Assert.Equal(ThumbnailState.Extracted, picture.ThumbnailState);
                Assert.Contains("Trip", ml.Entities.FileTag2.Where(t => t.PrimaryKey == picture.PKFile).Select(t => t.Tag));
                var anna = ml.Entities.Person.Single(p => p.PersonName == person);
                Assert.Equal(picture.PKFile, ml.Entities.Face.Single(f => f.FKPerson == anna.PKPerson).FKFile);
                Assert.True(ml.Entities.FaceGroupPerson.Any(g => g.FKGroup == group.PKGroup && g.FKPerson == anna.PKPerson));
            });
        }

        // A save tells its listeners (sender: the library) the files it added and modified, with
        // the changed properties, and the folders it renamed.
        [Fact]
        public void SavesReportAddedModifiedFilesAndRenamedFolders()
        {
            string old = Path.Combine(dir, "Old"), renamed = Path.Combine(dir, "New");
            Directory.CreateDirectory(old);
            string song = Path.Combine(old, "a.mp3");
            System.IO.File.WriteAllBytes(song, new byte[100]);
            Drive drive = library.Invoke(ml => ml.FindConnectedDrive(Path.GetPathRoot(dir).TrimEnd(Path.DirectorySeparatorChar)));
            var seen = new List<string>();
            // Each entry records whether the sender is a MediaLibrary, and modified files are
            // recorded only when FileModificationTime is among their changed properties.
            EventHandler<MediaLibraryFilesChangedEventArgs> onFiles = (sender, e) => seen.AddRange(
                e.Added.Select(f => (sender is MediaLibrary) + " added " + f.FileName).Concat(e.Modified.Where(f => f.ChangedProperties.Contains("FileModificationTime")).Select(f => "modified " + f.FileName)));
            EventHandler<FolderRenameEventArgs> onRenamed = (sender, e) => seen.Add("renamed " + e.NewName);
            library.FilesChanged += onFiles;
            library.FolderRenamed += onRenamed;
            try
            {
                Run(new FileScannerTask(library, drive, new Uri(dir), fileSystem, null));
                // A fixed past write time makes the song's modification time differ from what the
                // scan stored.
                System.IO.File.SetLastWriteTimeUtc(song, new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc));
                Run(new UpdateFilesTask(library, fileSystem, drive, new[] { new FileUpdateInfo(drive, new Uri(song)) }, library.FileScannerSettings));
                Directory.Move(old, renamed);
                Run(new RenameEntriesTask(library, fileSystem, drive, new[] { new FileUpdateInfo(drive, new Uri(renamed), new Uri(old)) }));
            }
            finally
            {
                library.FilesChanged -= onFiles;
                library.FolderRenamed -= onRenamed;
            }
            // newName has the same drive-relative form that FolderName builds, with a trailing
            // separator.
            string newName = renamed.Substring(Path.GetPathRoot(renamed).Length - 1) + Path.DirectorySeparatorChar;
            // The three notices must come in this order: added by the scan, modified by the
            // update, renamed by the folder move.
            Assert.Equal(new[] { "True added a", "modified a", "renamed " + newName }, seen);
        }

        // A folder stored without its media object id (made while no path mapper was there) gets it
        // when the library opens next, so the thumbnail upgrade reaches its picture instead of
        // leaving it NotQueried.
        [Fact]
        public void ThumbnailUpgradeReachesAPictureWhoseFolderWasStoredWithoutItsObjectId()
        {
            string storage = Path.Combine(dir, "library");
            // The library lives in a storage folder inside this test's folder, so it holds nothing
            // but what this test adds.
            var first = new ReopenedLibrary(storage);
            first.Invoke(ml =>
            {
                var drive = ml.FindConnectedDrive(Path.GetPathRoot(dir).TrimEnd(Path.DirectorySeparatorChar));
                var folder = Folder.CreateFolder(0, drive.PKDrive, FolderName(Path.Combine(dir, "Trip")), 0);
                folder.Drive = drive;
                ml.Entities.AddToFolder(folder);
                var picture = Ellemex.Framework.MediaLibrary.File.CreateFile(0, 0, "a", ".jpg", 100, DateTime.Now, DateTime.Now, "Picture", "Trip", Guid.NewGuid().ToString(), DateTime.Now);
                picture.Folder = folder;
                // The picture starts as NotAvailable, and the assertion below expects the upgrade
                // to change it to Upgraded.
                picture.ThumbnailState = ThumbnailState.NotAvailable;
                ml.Entities.AddToFile(picture);
                ml.Save();
            });
            // Closing the first opening before the second one starts means the next opening reads
            // the stored rows.
            first.Close();

            var next = new ReopenedLibrary(storage);
            Run(new ThumbnailUpgradeTask(next));
            // Single works because this library holds only the one picture.
            Assert.Equal(ThumbnailState.Upgraded, next.Invoke(ml => ml.Entities.File.Single().ThumbnailState));
        }

        /// <summary>
        /// Reads from the shared library; the static overload does the query inside whatever
        /// library it is given.
        /// </summary>
        private string[] FilesIn(string folder)
        {
            return library.Invoke(ml => FilesIn(ml, folder));
        }

        private static string[] FilesIn(MediaLibrary ml, string folder)
        {
            // Names are FileName plus Extension and are sorted, so comparisons do not depend on
            // row order.
            return ml.Entities.File.Where(f => f.Folder != null && f.Folder.FolderName == FolderName(folder))
                .Select(f => f.FileName + f.Extension).OrderBy(n => n).ToArray();
        }

        private static Ellemex.Framework.MediaLibrary.File FileOf(MediaLibrary ml, string folder, string name)
        {
            // Single fails the test when no file or more than one file of that name is in the
            // folder.
            return ml.Entities.File.Single(f => f.FileName == name && f.Folder != null && f.Folder.FolderName == FolderName(folder));
        }

        private static string FolderName(string folder)
        {
            return folder.Substring(Path.GetPathRoot(folder).Length - 1) + Path.DirectorySeparatorChar;
        }

        private void Run(Task task)
        {
            var done = new ManualResetEvent(false);
            // The Completed handler is attached before the task is queued, so a task that finishes
            // at once still signals.
            task.Completed += (sender, e) => done.Set();
            library.TaskScheduler.Add(task);
            // WaitOne returns false after 60 seconds, so a task that never completes fails the
            // test instead of blocking it.
            Assert.True(done.WaitOne(60000));
        }
    }

    /// <summary>
    /// A second opening of a library's storage folder, as the next program start makes it.
    /// </summary>
    internal class ReopenedLibrary : LibraryAdapter
    {
        /// <summary>
        /// Passes the storage folder straight to LibraryAdapter.
        /// </summary>
        public ReopenedLibrary(string storageFolder) : base(storageFolder) { }
    }

    /// <summary>
    /// 029's LocalFileSystem, but for the localized folder name, which it asks the Windows shell
    /// (absent under Mono) for: here the folder's own name.
    /// </summary>
    internal class UnixShellFileSystem : IFileSystem
    {
        /// <summary>
        /// Every member hands the call to the LocalFileSystem instance except
        /// GetLocalizedFolderName.
        /// </summary>
        private readonly LocalFileSystem local = LocalFileSystem.Instance;
        public IEnumerable<IDirectoryInfo> GetDirectoriesRecursive(Uri rootFolder) { return local.GetDirectoriesRecursive(rootFolder); }
        public Uri GetDirectoryName(Uri uri) { return local.GetDirectoryName(uri); }
        /// <summary>
        /// The trailing slash is trimmed first, so "/home/u/Trip/" yields "Trip" and not an empty
        /// name.
        /// </summary>
        public string GetLocalizedFolderName(Uri uri) { return Path.GetFileName(uri.LocalPath.TrimEnd('/')); }
        public bool DirectoryExists(Uri uri) { return local.DirectoryExists(uri); }
        public bool FileExists(Uri uri) { return local.FileExists(uri); }
        public IFileInfo GetFileInfo(Uri uri) { return local.GetFileInfo(uri); }
        public bool IsInSystemFolder(Uri uri) { return local.IsInSystemFolder(uri); }
        public bool IsDriveReady(Uri uri) { return local.IsDriveReady(uri); }
    }
}
