/*
 * Exercises the ZennoRo file search helpers on a temporary folder tree, and the drive filter of
 * its data factory. MakeTree builds a root holding a.mp4, b.txt and sub/holiday.MP4. Each test
 * uses its own tree and deletes it at the end. The drive test reaches the factory's non-public
 * static members through reflection, sets them for one call and restores them in a finally block.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;
using ZennoRo;

namespace Suite.Tests.P033
{
    public class ZennoRoTests
    {
        /// <summary>
        /// A random folder name under the temp path keeps each test's tree apart. The files are
        /// empty because only their names and extensions matter.
        /// </summary>
        static string MakeTree()
        {
            var root = Path.Combine(Path.GetTempPath(), "zennoro_" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            File.WriteAllText(Path.Combine(root, "a.mp4"), "");
            File.WriteAllText(Path.Combine(root, "b.txt"), "");
            File.WriteAllText(Path.Combine(root, "sub", "holiday.MP4"), "");
            return root;
        }

        [Fact]
        public void CollectsFilesByExtensionInSubfolders()
        {
            var root = MakeTree();
            var found = new FileExplorerHelper(new List<string> { root }, new List<string> { ".mp4" }).CollectPathFilePaths();
            // The extension match ignores case: holiday.MP4 matches .mp4 and b.txt does not. The
            // sub folder is searched too. Names are sorted so the assert does not depend on the
            // order the paths were found in.
            Assert.Equal(new[] { "a.mp4", "holiday.MP4" }, found.Select(Path.GetFileName).OrderBy(o => o).ToArray());
            Directory.Delete(root, true);
        }

        [Fact]
        public void SearchFindsFileByName()
        {
            var root = MakeTree();
            var found = new List<string>();
            var done = new ManualResetEvent(false);
            // The keyword holi matches only holiday.MP4 under sub. Results arrive in batches
            // through CollectDataUpdate and the end through CollectDataFinish, which may come on
            // another thread; hence the lock and the wait.
            var search = new SearchHelper(new List<FileExplorerData> { new FileExplorerData { FullPath = root, DisplayName = "root" } }, new List<string> { "holi" });
            search.CollectDataUpdate += datas => { lock (found) found.AddRange(datas.Select(o => o.FullPath)); };
            search.CollectDataFinish += () => done.Set();
            search.StartCollectPathAsync();
            Assert.True(done.WaitOne(10000));
            Assert.Equal(new[] { Path.Combine(root, "sub", "holiday.MP4") }, found.ToArray());
            Directory.Delete(root, true);
        }

        /// <summary>
        /// FilterDriveTypes names the drive types to hide: with CD drives hidden, the drive of the temp
        /// folder stays under the computer node.
        /// </summary>
        [Fact]
        public void DriveFilterHidesTheListedDriveTypes()
        {
            // DataFactory is not public, so it is looked up by name in the helper's assembly.
            var factory = typeof(FileExplorerHelper).Assembly.GetType("ZennoRo.Data.DataFactory");
            var drive = Path.GetPathRoot(Path.GetTempPath());
            var formats = (List<string>)factory.GetProperty("FilterDriveFormatsForInclude", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null, null);
            var format = new DriveInfo(drive).DriveFormat;
            // A computer node with one child, the drive that holds the temp folder.
            var computer = new FileExplorerData { FullPath = "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}", ChildNodes = new List<FileExplorerData> { new FileExplorerData { FullPath = drive } } };
            factory.GetField("FilterDriveTypes", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new List<DriveType> { DriveType.CDRom });
            // The temp drive's format is added to the formats included, so only the drive type
            // decides whether the drive is kept. The finally block removes the format again and
            // resets the type list to null.
            formats.Add(format);
            try
            {
                factory.GetMethod("FilterDrive", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new List<FileExplorerData> { computer } });
            }
            finally
            {
                formats.Remove(format);
                factory.GetField("FilterDriveTypes", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            // The temp drive is not a CD drive, so its child entry must still be there after
            // FilterDrive.
            Assert.NotNull(computer.ChildNodes[0]);
        }
    }
}
