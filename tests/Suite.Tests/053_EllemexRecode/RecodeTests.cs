/*
 * Tests RecodeJobManager's saving and loading of jobs and user profiles, and BrowserCacheReader's
 * scan of a Firefox cache2 entries folder. Every test runs with the user folders pointed at a
 * fresh temp folder. A second manager made on the same home therefore reads what the first saved,
 * and the test writes no files outside that folder.
 */
extern alias P053;
using System;
using System.IO;
using System.Linq;
using System.Text;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using P053::Ellemex.Recode.JobManager;
using P053::Ellemex.Recode.Utilities.BrowserCacheReader;
using Xunit;

namespace Suite.Tests.P053
{
    // RecodeJobStack (a DispatcherObject) needs WPF: its save/load goes through RecodeJobManager, tested here.
    public class RecodeTests
    {
        /// <summary>
        /// Points all four folder variables at one temp folder, whichever of them the runtime
        /// reads. The old values, null included, are restored afterwards and the folder removed.
        /// </summary>
        private static void WithHome(Action<string> test)
        {
            string home = Path.Combine(Path.GetTempPath(), "p053-" + Guid.NewGuid().ToString("N"));
            string[] names = { "XDG_CONFIG_HOME", "APPDATA", "XDG_DATA_HOME", "LOCALAPPDATA" };
            var old = names.Select(Environment.GetEnvironmentVariable).ToArray();
            foreach (var name in names) Environment.SetEnvironmentVariable(name, home);
            try { test(home); }
            finally
            {
                for (int i = 0; i < names.Length; i++) Environment.SetEnvironmentVariable(names[i], old[i]);
                if (Directory.Exists(home)) Directory.Delete(home, true);
            }
        }

        private static RecodeJob Job(RecodeJobManager manager, string title, RecodeJobState state)
        {
            // The device is the manager's own Computer device.
            var job = new RecodeJob { Title = title, JobState = state, Device = manager.GetDeviceByName("Computer") };
            // The width derives from the title: "B" gives 100 and "CCC" gives 300, which is
            // checked after the load.
            job.BaseProfile.ResolutionX = title.Length * 100;
            // A disabled source item with a trim from 2 to 9 s. Its id is the title plus "1", for
            // example "A1".
            job.AddJobMediaSourceItem(new JobMediaSourceItem { UniqueID = title + "1", Enabled = false, Trim = new TrimRange { Start = TimeSpan.FromSeconds(2), End = TimeSpan.FromSeconds(9) } });
            return job;
        }

        [Fact]
        public void JobStackIsSavedAndLoadedInOrder() => WithHome(home =>
        {
            // ShutDown is saved with the jobs, and a fresh manager reads 2 back.
            var manager = new RecodeJobManager(null) { ShutDown = 2 };
            // With nothing saved yet, the load gives an empty list.
            Assert.Empty(manager.LoadJobs());
            // The containers go in as B, A, CCC, not sorted, and the load must keep that order.
            // Only B carries an embedded job.
            manager.SaveJobs(new[]
            {
                new RecodeJobContainer(Job(manager, "B", RecodeJobState.Paused), new[] { Job(manager, "Bburn", RecodeJobState.New) }),
                new RecodeJobContainer(Job(manager, "A", RecodeJobState.New), null),
                new RecodeJobContainer(Job(manager, "CCC", RecodeJobState.Done), null),
            });

            var reader = new RecodeJobManager(null);
            var loaded = reader.LoadJobs().ToList();
            Assert.Equal(new[] { "B", "A", "CCC" }, loaded.Select(c => c.Job.Title));
            Assert.Equal(2, reader.ShutDown);
            Assert.Equal("Bburn", loaded[0].EmbeddedJobs.Single().Title);
            Assert.Equal(new[] { RecodeJobState.Paused, RecodeJobState.New, RecodeJobState.Done }, loaded.Select(c => c.Job.JobState).ToArray());
            Assert.Equal(300, loaded[2].Job.BaseProfile.ResolutionX);
            Assert.Equal("Computer", loaded[1].Job.Device.Name);
            var item = loaded[1].Job.GetJobMediaSourceItem("A1");
            Assert.False(item.Enabled);
            Assert.Equal(TimeSpan.FromSeconds(9), item.Trim.End);

            // A truncated XML file makes LoadJobs return an empty list rather than throw.
            File.WriteAllText(Path.Combine(RecodeJobManager.UserDataFolder, "RecodeJobs.xml"), "<RecodeJobs><JobCont");
            Assert.Empty(new RecodeJobManager(null).LoadJobs());
        });

        [Fact]
        public void UserProfileIsSavedAndReadBack() => WithHome(home =>
        {
            var manager = new RecodeJobManager(null);
            Assert.True(manager.IsLoaded);
            var master = RecodeJobManager.GetCustomProfile();
            var device = manager.GetNewDevice("My Phone");
            // A user profile under a new device, made from the custom master profile.
            var profile = manager.GetNewProfile("Small", master, device);
            profile.ResolutionX = 480;
            profile.ContainerID.ID = ContainerFormats.Mkv;
            profile.Audio.AudioBitRateID.ID = AudioBitRate.BitRate_192000;
            manager.SaveProfiles();

            var reader = new RecodeJobManager(null);
            // Device names are compared without case, so "my phone" clashes with "My Phone".
            Assert.False(reader.IsUniqueDeviceName("my phone"));
            var back = reader.GetDeviceByName("My Phone").BaseProfiles.Single();
            Assert.Equal(new object[] { "Small", profile.GUID, master.GUID, 480, ContainerFormats.Mkv, AudioBitRate.BitRate_192000, true },
                new object[] { back.ProfileName, back.GUID, back.ParentGUID, back.ResolutionX, back.ContainerID.ID, back.Audio.AudioBitRateID.ID, back.IsUserDefined });
            // the values offered come from the master profile
            Assert.Equal(master.ContainerID.SupportedIDs, back.ContainerID.SupportedIDs);
            // GetProfileByGUID returns the same object that the device lists.
            Assert.Same(back, reader.GetProfileByGUID(profile.GUID));
        });

        /// <summary>
        /// Writes one cache2 entry file: the body first, then its metadata, and the body length as
        /// the last four bytes.
        /// </summary>
        private static void Entry(string folder, string name, byte[] data, string contentType)
        {
            var key = Encoding.UTF8.GetBytes(":http://media.example/" + name + "\0");
            var elements = Encoding.UTF8.GetBytes("response-head\0HTTP/1.1 200 OK\r\nContent-Type: " + contentType + "\r\n\0");
            var file = new MemoryStream();
            // Writes the low 32 bits of v as 4 big-endian bytes.
            void U32(long v) => file.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
            file.Write(data, 0, data.Length);
            U32(0x12345678);                                   // hash of the data
            // Two bytes for each started 262,144-byte chunk of the body: 300,000 bytes give 2
            // chunks and 4 bytes, while 13 bytes give 1 chunk and 2 bytes.
            file.Write(new byte[2 * ((data.Length + 262143) / 262144)], 0, 2 * ((data.Length + 262143) / 262144));
            // Eight header words, the seventh being the key length without its trailing zero.
            foreach (var v in new long[] { 3, 1, 0, 0, 0, 0, key.Length - 1, 0 }) U32(v);
            file.Write(key, 0, key.Length);
            file.Write(elements, 0, elements.Length);
            // The body length is also the offset where the metadata starts, since the body sits at
            // offset 0.
            U32(data.Length);
            File.WriteAllBytes(Path.Combine(folder, name), file.ToArray());
        }

        [Fact]
        public void BrowserCacheReaderFindsVideosOfFirefoxCache() => WithHome(home =>
        {
            // Before any profile folder exists, the reader finds nothing.
            Assert.Empty(new BrowserCacheReader().GetCacheEntries(null));
            string entries = Path.Combine(home, "Mozilla", "Firefox", "Profiles", "x.default", "cache2", "entries");
            Directory.CreateDirectory(entries);
            // 300,000 bytes span two 262,144-byte chunks, so the chunk table gets two slots.
            var video = Enumerable.Range(0, 300000).Select(i => (byte)i).ToArray();
            Entry(entries, "AAA", video, "video/mp4");
            Entry(entries, "BBB", Encoding.UTF8.GetBytes("<html></html>"), "text/html");
            // Six bytes are too short to be an entry; the count of 2 with a null filter below
            // shows the reader skips this file.
            File.WriteAllBytes(Path.Combine(entries, "CCC"), new byte[] { 0, 0, 0, 9, 1, 2 });

            // The filter is given the content type, so only AAA, the video/mp4 entry, is returned.
            var found = new BrowserCacheReader().GetCacheEntries(t => t.Contains("video/mp4")).ToList();
            var entry = Assert.Single(found);
            Assert.Equal("video/mp4", entry.ContentType);
            Assert.True(entry.IsValid);
            Assert.Equal(video.Length, entry.Size);
            string copy = Path.Combine(home, "copy.mp4");
            // CopyTo must write exactly the body, without the metadata that follows it.
            Assert.True(entry.CopyTo(copy));
            Assert.Equal(video, File.ReadAllBytes(copy));
            // A null filter keeps every readable entry: AAA and BBB.
            Assert.Equal(2, new BrowserCacheReader().GetCacheEntries(null).Count());
        });
    }
}
