using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Ellemex.Framework.MediaLibrary;
using Elnolin.IndexingManager;
using Xunit;

namespace Suite.Tests.P029
{
    public class MediaLibraryUpgradeTests
    {
        /// <summary>
        /// MiniHub's start (MainWindow.MediaLibraryLoaded, then LocalMediaLibrary_MediaLibraryUpgraded),
        /// twice: the first start upgrades the library through 029's tasks, the second finds nothing to do.
        /// Mono's WindowsBase lets one thread per application domain run Dispatcher.Run, so the library's
        /// dispatcher thread runs in a domain of its own, apart from the other tests' dispatchers.
        /// </summary>
        [Fact]
        public void StartUpUpgradeRunsTheIndexingTasksOnceAndNotAtTheNextStart()
        {
            var domain = AppDomain.CreateDomain("P029", null, AppDomain.CurrentDomain.SetupInformation);
            domain.DoCallBack(StartTwice);

            Assert.True((int)domain.GetData("toUpgrade") > 0);
            Assert.True((bool)domain.GetData("upgraded"));
            Assert.Contains("ThumbnailUpgradeTask", (string[])domain.GetData("started"));
            Assert.Contains("TimeSourceUpdateTask", (string[])domain.GetData("started"));
            Assert.Equal(0, (int)domain.GetData("toUpgradeAtNextStart"));
        }

        private static void StartTwice()
        {
            var library = MediaLibraries.LocalLibrary;
            // A library no start has upgraded yet.
            library.Invoke(mediaLibrary =>
            {
                foreach (var entry in mediaLibrary.Entities.Configuration.Where(item => item.Key.StartsWith("LibraryUpgrade.")))
                    entry.Value = "false";
            });

            var help = new UpgradeInfoHelp();
            help.LibraryUpgrade(library, UpgradeContent.Tag, "LibraryUpgrade.UserTagUpgraded.Bool");
            var contents = help.GetUpgradeContent(library).ToList();
            var started = new List<string>();
            var upgraded = new ManualResetEvent(false);
            var manager = MediaLibraryIndexingManager.Instance;
            manager.StateChanged += (sender, e) => { lock (started) started.Add(e.ProcessedTask.GetType().Name); };
            manager.MediaLibraryUpgraded += (sender, e) => upgraded.Set();
            manager.MediaLibraryUpgrade(contents);
            AppDomain.CurrentDomain.SetData("upgraded", upgraded.WaitOne(60000));
            help.OnLibraryUpgraded(library);

            var nextStart = new UpgradeInfoHelp();
            nextStart.LibraryUpgrade(library, UpgradeContent.Tag, "LibraryUpgrade.UserTagUpgraded.Bool");
            AppDomain.CurrentDomain.SetData("toUpgrade", contents.Count);
            AppDomain.CurrentDomain.SetData("started", started.ToArray());
            AppDomain.CurrentDomain.SetData("toUpgradeAtNextStart", nextStart.GetUpgradeContent(library).Count());
        }

        /// <summary>
        /// Scanning is stopped (as StartScanning does first) just as the thumbnail upgrade starts, so
        /// that task ends at once; the upgrade is over only when the time source upgrade has run too.
        /// </summary>
        [Fact]
        public void UpgradeIsOverOnceWhenATaskEndsAsSoonAsItStarts()
        {
            var domain = AppDomain.CreateDomain("P029Stop", null, AppDomain.CurrentDomain.SetupInformation);
            domain.DoCallBack(StopScanningAsTheUpgradeStarts);

            Assert.Equal(new[] { true }, (bool[])domain.GetData("upgradedAfterTimeSource"));
        }

        private static void StopScanningAsTheUpgradeStarts()
        {
            var manager = MediaLibraryIndexingManager.Instance;
            var thumbnailsEnded = new ManualResetEvent(false);
            var timeSourceEnded = new ManualResetEvent(false);
            Ellemex.Framework.SmmBasics.Task timeSourceTask = null;
            var upgraded = new List<bool>();
            manager.StateChanged += (sender, e) =>
            {
                bool started = e.ActiveTasks.Contains(e.ProcessedTask);
                if (e.ProcessedTask is Ellemex.FileScannerLib.ThumbnailUpgradeTask)
                {
                    if (started)
                        manager.StopScanning();
                    else
                        thumbnailsEnded.Set();
                }
                if (e.ProcessedTask is TimeSourceUpdateTask)
                {
                    if (started)
                    {
                        timeSourceTask = e.ProcessedTask;
                        thumbnailsEnded.WaitOne(10000);
                    }
                    else
                        timeSourceEnded.Set();
                }
            };
            manager.MediaLibraryUpgraded += (sender, e) => { lock (upgraded) upgraded.Add(timeSourceTask != null && timeSourceTask.HasStarted); };
            manager.MediaLibraryUpgrade(new[] { UpgradeContent.Thumbnail, UpgradeContent.TimeSource });
            timeSourceEnded.WaitOne(60000);
            lock (upgraded)
                AppDomain.CurrentDomain.SetData("upgradedAfterTimeSource", upgraded.ToArray());
        }
    }
}
