/*
 * Tests several SmmBasics parts one at a time: property bags written to and read from a binary
 * stream, media kinds guessed from file extensions, shared settings stored in files under a
 * temporary home, a named reader-writer lock, and the task scheduler. The settings test points
 * XDG_DATA_HOME and LOCALAPPDATA at a fresh folder and restores both in finally. The scheduler
 * test uses LoggingTask, a task that logs its name in one chunk, to see the order in which queued
 * tasks ran.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Xunit;

namespace Suite.Tests.P043
{
    public class SmmBasicsTests
    {
        [Fact]
        public void PropertyBagRoundTripsAndKeySetFilters()
        {
            var album = PropertyKeyFactory.Create(PredefinedPropertyKey.Album);
            var plays = PropertyKeyFactory.CreateFromCustomKey("plays");
            var tags = PropertyKeyFactory.CreateFromCustomKey("tags");
            var seen = new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            var bag = new PropertyContainer();
            bag.SetString(album, "Blue");
            bag.SetInt32(plays, 3);
            bag.SetTimestamp(PropertyKeyFactory.CreateFromCustomKey("seen"), seen);
            bag.SetBytes(PropertyKeyFactory.CreateFromCustomKey("raw"), new byte[] { 1, 2, 3 });
            bag.SetStringList(tags, new[] { "a", "b" });
            var stream = new MemoryStream();
            // All five properties are written into one stream, and its bytes serve every read
            // below.
            PropertyConverter.WritePropertiesToStream(bag, new BinaryWriter(stream));
            byte[] data = stream.ToArray();

            // A null key set reads every property.
            var all = Read(data, null);
            Assert.Equal("Blue", all.GetString(album));
            Assert.Equal(3, all.GetInt32(plays));
            Assert.Equal(seen, all.GetTimestamp(PropertyKeyFactory.CreateFromCustomKey("seen")));
            Assert.Equal(new byte[] { 1, 2, 3 }, all.GetBytes(PropertyKeyFactory.CreateFromCustomKey("raw")));
            Assert.Equal(new[] { "a", "b" }, all.GetStringList(tags));

            // With a key set, only those keys are kept: the bag holds tags and nothing else.
            var some = Read(data, new[] { tags });
            Assert.Equal(new[] { tags }, some.PropertyList.ToArray());
            // Cutting off the last three bytes must make the read throw SmmDataCorruptException.
            Assert.Throws<SmmDataCorruptException>(() => Read(data.Take(data.Length - 3).ToArray(), null));
        }

        private static PropertyContainer Read(byte[] data, IEnumerable<IPropertyKey> keySet)
        {
            var bag = new PropertyContainer();
            PropertyConverter.ReadPropertiesFromStream(bag, new BinaryReader(new MemoryStream(data)), PropertyConverter.Version, keySet, null);
            return bag;
        }

        [Fact]
        public void MediaKindFollowsFileExtension()
        {
            // The case of the extension does not matter, and a full path, a file name or a bare
            // extension all work. An unknown extension gives Unspecified.
            Assert.Equal(MediaKind.Picture, FileExtensions.GuessMediaKindByExtension(@"C:\a\Photo.JpG"));
            Assert.Equal(MediaKind.Music, FileExtensions.GuessMediaKindByExtension("song.mp3"));
            Assert.Equal(MediaKind.Video, FileExtensions.GuessMediaKindByExtension(".avi"));
            Assert.Equal(MediaKind.Unspecified, FileExtensions.GuessMediaKindByExtension("notes.txt"));
            Assert.False(FileExtensions.IsSupported("noextension"));
        }

        [Fact]
        public void SharedSettingsAreSavedLoadedMergedAndAnnounced()
        {
            string home = Path.Combine(Path.GetTempPath(), "p043-" + Guid.NewGuid().ToString("N"));
            string oldXdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            string oldLocal = Environment.GetEnvironmentVariable("LOCALAPPDATA");
            // Both variables point at home, so the store's folder lies under it whichever one the
            // path is built from.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            Environment.SetEnvironmentVariable("LOCALAPPDATA", home);
            try
            {
                var writer = new SharedRecentFiles();
                var stale = new SharedRecentFiles();
                var changed = new ManualResetEvent(false);
                // stale's DataChanged is expected once writer stores its change. The changed event
                // is awaited below.
                stale.DataChanged += (sender, e) => changed.Set();

                // Marking a file as used writes RecentFilesList.sds under Ellemex/SharedMediaData
                // right away.
                writer.OnFileUsed(new MediaObjectId(7, "x.jpg"));
                Assert.True(File.Exists(Path.Combine(home, "Ellemex", "SharedMediaData", "RecentFilesList.sds")));
                var reader = new SharedRecentFiles();
                reader.Retrieve();
                Assert.Equal(new IMediaObjectId[] { new MediaObjectId(7, "x.jpg") }, reader.FileIds);
                Assert.True(changed.WaitOne(5000));

                // stale never read the file: it reads it before its change, which keeps what is there
                stale.OnFileUsed(new MediaObjectId(8, "y.jpg"));
                // Two ids: y.jpg was added next to x.jpg rather than replacing it.
                reader.Retrieve();
                Assert.Equal(2, reader.FileIds.Count);

                // reader removes a file after writer stored another one
                writer.OnFileUsed(new MediaObjectId(9, "z.jpg"));
                // reader last read the list before z.jpg was stored, yet its removal of x.jpg must
                // take effect while keeping what is there.
                reader.OnFileRemoved(new MediaObjectId(7, "x.jpg"));
                var last = new SharedRecentFiles();
                last.Retrieve();
                Assert.DoesNotContain(new MediaObjectId(7, "x.jpg"), last.FileIds);

                // the indexed folder settings keep a change made after another program stored
                var factory = new Ellemex.Framework.SmmAppConfig.SmmAppConfigFactory();
                // Two settings objects from one factory act as two programs sharing one store.
                var other = factory.GetSharedIndexedFolderSettings();
                var settings = factory.GetSharedIndexedFolderSettings();
                Assert.False(settings.IndexSmallFiles);
                var folder = new MediaObjectId(7, "x");
                other.AddFolder(folder);

                // settings read the store before other wrote it, and other before settings write it
                settings.IndexSmallFiles = true;
                settings.RemoveFolder(folder);
                other.AddFolder(new MediaObjectId(8, "y"));
                var folderReader = factory.GetSharedIndexedFolderSettings();
                // Both changes survive: settings' IndexSmallFiles and the folder list, where
                // settings removed x and other added y.
                Assert.True(folderReader.IndexSmallFiles);
                Assert.Equal(new IMediaObjectId[] { new MediaObjectId(8, "y") }, folderReader.FolderIds);

                // a reader that holds the settings takes up another's change through the shared store object
                other.AddFolder(folder);
                ((ISharedDataStoreObject)folderReader).Retrieve();
                Assert.Contains(folder, folderReader.FolderIds);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldXdg);
                Environment.SetEnvironmentVariable("LOCALAPPDATA", oldLocal);
                Directory.Delete(home, true);
            }
        }

        [Fact]
        public void NestedReadGoesOnWhileAWriterWaits()
        {
            // A unique name keeps this lock from being shared with any other run.
            var rw = new Ellemex.Framework.SmmBasics.Helper.NamedMultiReaderSingleWriter("p043-" + Guid.NewGuid().ToString("N"));
            var reading = new ManualResetEvent(false);
            var goOn = new ManualResetEvent(false);
            var reader = new Thread(() =>
            {
                rw.EnterReader();
                reading.Set();
                goOn.WaitOne();
                rw.EnterReader(); // nested read while the writer waits
                rw.LeaveReader();
                rw.LeaveReader();
            }) { IsBackground = true };
            var writer = new Thread(() => { rw.EnterWriter(); rw.LeaveWriter(); }) { IsBackground = true };
            reader.Start();
            Assert.True(reading.WaitOne(5000));
            writer.Start();
            Thread.Sleep(200); // the writer now holds the writer lock and waits for the reader to leave
            goOn.Set();
            // Both threads end within 5 s only if the nested EnterReader gets through while the
            // writer waits. If it blocked, reader and writer would wait on each other.
            Assert.True(reader.Join(5000));
            Assert.True(writer.Join(5000));
            rw.Dispose();
        }

        /// <summary>
        /// Its ProcessChunk runs the optional before action, adds the name to the log under a lock
        /// and returns false, so each task logs once.
        /// </summary>
        private sealed class LoggingTask : Ellemex.Framework.SmmBasics.Task
        {
            private readonly string name;
            private readonly List<string> log;
            private readonly Action before;

            public LoggingTask(TaskPriority priority, string name, List<string> log, Action before = null) : base(priority)
            {
                this.name = name;
                this.log = log;
                this.before = before;
            }

            protected override bool ProcessChunk()
            {
                if (before != null)
                {
                    before();
                }
                lock (log)
                {
                    log.Add(name);
                }
                return false;
            }
        }

        [Fact]
        public void SchedulerRunsTasksByPriorityInTheBackground()
        {
            var log = new List<string>();
            var gate = new ManualResetEvent(false);
            var started = new ManualResetEvent(false);
            var scheduler = new TaskScheduler();
            var completed = new List<Ellemex.Framework.SmmBasics.Task>();
            // Five completions are expected: gate, low, highest, raised, and removed, which
            // completes as aborted.
            var allDone = new CountdownEvent(5);
            scheduler.TaskCompleted += (sender, e) => { lock (completed) completed.Add(e.Task); allDone.Signal(); };
            try
            {
                // The gate task's priority does not matter here. As the only task queued, it runs
                // at once and holds the thread until gate is set, so the others queue up behind
                // it.
                scheduler.Add(new LoggingTask(TaskPriority.Lowest, "gate", log, () => { started.Set(); gate.WaitOne(5000); }));
                Assert.True(started.WaitOne(5000)); // the gate task now holds the scheduler thread
                scheduler.Add(new LoggingTask(TaskPriority.Low, "low", log));
                scheduler.Add(new LoggingTask(TaskPriority.Highest, "highest", log));
                var raised = new LoggingTask(TaskPriority.Lowest, "raised", log);
                var removed = new LoggingTask(TaskPriority.Highest, "removed", log);
                scheduler.Add(raised);
                scheduler.Add(removed);
                // Raising the priority after Add moves raised ahead of low, giving the order
                // Highest, BelowNormal, Low.
                raised.Priority = TaskPriority.BelowNormal;
                // Removed before it runs, this task never logs, yet it is reported through
                // TaskCompleted with IsAborted set.
                scheduler.Remove(removed);
                gate.Set();

                Assert.True(allDone.Wait(5000));
                Assert.Equal(new[] { "gate", "highest", "raised", "low" }, log);
                Assert.True(removed.IsAborted && completed.Contains(removed));
            }
            finally
            {
                // Shutdown runs in finally, so the scheduler thread is stopped even when an assert
                // fails.
                scheduler.Shutdown();
            }
        }
    }
}
