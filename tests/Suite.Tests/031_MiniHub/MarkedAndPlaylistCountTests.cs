/*
 * Checks the counts in the captions of the marked-pictures tab and a playlist tab against a
 * library built for the test. Count runs in a separate AppDomain with its own local library in a
 * temp folder. It adds a picture and a song on the local drive and a picture on the stick folder,
 * which it looks up as a drive of its own. It then fills the marked list and a playlist by writing
 * rows directly and recounts three times. The captions go back to the calling test through the
 * domain's SetData and GetData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using MiniHub.Views;
using Xunit;
using File = Ellemex.Framework.MediaLibrary.File;

namespace Suite.Tests.P031
{
    public class MarkedAndPlaylistCountTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a new temp folder, and Dispose deletes it with everything in it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "p031-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The marked pictures and a playlist's files, counted as the tabs count them, from the library's
        /// media items and queue entries: a marked picture on a removable drive counts while the drive is
        /// there; once it is gone (at the library's next save) HideOfflineFiles leaves it out. The local
        /// library is one of the test's own, in a domain of its own.
        /// </summary>
        [Fact]
        public void MarkedAndPlaylistCountsFollowTheLibraryAndHideOfflineFiles()
        {
            // The new domain reuses the current setup information, so it resolves the same
            // assemblies as the test.
            var domain = AppDomain.CreateDomain("P031Counts", null, AppDomain.CurrentDomain.SetupInformation);
            domain.SetData("dir", dir);
            domain.DoCallBack(Count);

            // With offline files hidden, Marked counts a.jpg and c.jpg and List all three files.
            // After the stick is gone, not hiding still gives 2 and 3, and hiding gives 1 and 2.
            Assert.Equal(new[] { "Marked (2)", "List (3)", "Marked (2)", "List (3)", "Marked (1)", "List (2)" }, (string[])domain.GetData("counts"));
        }

        private static void Count()
        {
            string dir = (string)AppDomain.CurrentDomain.GetData("dir"), stick = Path.Combine(dir, "stick");
            Directory.CreateDirectory(stick);
            MediaLibraries.SetLocalLibrary(() => new OwnLibrary(Path.Combine(dir, "library")));
            var library = MediaLibraries.LocalLibrary;
            // Holds the playlist key, read after the first Save so that the key has been assigned.
            long list = 0;
            library.Invoke(ml =>
            {
                var local = ml.FindConnectedDrive(Path.GetPathRoot(dir).TrimEnd(Path.DirectorySeparatorChar));
                var files = new[] { AddFile(ml, local, "a.jpg", "Picture"), AddFile(ml, local, "b.mp3", "Music"), AddFile(ml, ml.FindConnectedDrive(stick), "c.jpg", "Picture") };
                var marked = new Playlist { TypeAsNumber = (short)PlaylistType.PhotoVideoMarked };
                var playlist = new Playlist { Name = "List" };
                Rows(ml.Entities, "playlists").Add(marked);
                Rows(ml.Entities, "playlists").Add(playlist);
                // Saving here gives both playlists their keys before the PlaylistFile rows refer
                // to them.
                ml.Save();
                list = playlist.PKPlaylist;
                foreach (var file in files)
                {
                    // Only pictures go into the marked list, while the playlist gets all three
                    // files.
                    if (file.MediaKind == MediaKind.Picture)
                        Rows(ml.Entities, "playlistFiles").Add(new PlaylistFile { FKPlaylist = marked.PKPlaylist, FKFile = file.PKFile });
                    Rows(ml.Entities, "playlistFiles").Add(new PlaylistFile { FKPlaylist = list, FKFile = file.PKFile });
                }
                ml.Save();
            });

            var counts = new List<string>();
            Recount(counts, list, true);
            Directory.Delete(stick);
            library.Invoke(ml => ml.Save());
            // The two recounts after the deletion differ only in hideOfflineFiles, so the captions
            // show the effect of hiding alone.
            Recount(counts, list, false);
            Recount(counts, list, true);
            AppDomain.CurrentDomain.SetData("counts", counts.ToArray());
        }

        private static File AddFile(MediaLibrary ml, Drive drive, string name, string kind)
        {
            var file = File.CreateFile(0, 0, Path.GetFileNameWithoutExtension(name), Path.GetExtension(name), 100, DateTime.Now, DateTime.Now, kind, null, Guid.NewGuid().ToString(), DateTime.Now);
            // Every file goes into a Media folder at the root of its drive, made by ForceFolder.
            file.Folder = ml.ForceFolder(drive, Path.DirectorySeparatorChar + "Media" + Path.DirectorySeparatorChar);
            ml.Entities.AddToFile(file);
            // Saving each file at once gives it the PKFile that the PlaylistFile rows use.
            ml.Save();
            return file;
        }

        private static void Recount(List<string> counts, long list, bool hideOfflineFiles)
        {
            var kinds = new[] { MediaKind.Picture, MediaKind.Video };
            // Both views are given Picture and Video as their kinds, and the playlist view also
            // gets the playlist key.
            foreach (var entry in new CountableViewModeInfo[] { new MarkedViewModeInfo("Marked", "MainViewMode.ImageVideoMarked", kinds, "Marked", kinds), new PlaylistViewModeInfo("List", "MainViewMode.PlaylistEdit", null, "List", list) })
            {
                try
                {
                    entry.RecalculateCount(hideOfflineFiles);
                }
                catch (NotImplementedException)
                {
                    // The change notice is posted with Dispatcher.BeginInvoke(Delegate), which Mono's WindowsBase lacks.
                }
                // The caption is read after the try as well, so it is recorded even when the
                // change notice could not be posted.
                counts.Add(entry.UIName);
            }
        }

        // The media library keeps no way to add playlists: they go into its rows directly.
        private static IList Rows(Entities entities, string set)
        {
            // Reads a private field of Entities by name and casts it to IList, so rows can be
            // added to it directly.
            return (IList)typeof(Entities).GetField(set, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(entities);
        }

        private class OwnLibrary : LibraryAdapter
        {
            public OwnLibrary(string storageFolder) : base(storageFolder) { }
        }
    }
}
