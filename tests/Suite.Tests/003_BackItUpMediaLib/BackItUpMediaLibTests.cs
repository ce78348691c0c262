/*
 * Exercises the shared MediaLibrary singleton: one test adds and removes a watched folder and
 * checks the list after each refresh, the other checks which categories count as media and their
 * extension lists.
 */
using System;
using System.IO;
using System.Linq;
using BackItUp.MediaLib;
using Ellemex.Framework.SmmBasics;
using Xunit;

namespace Suite.Tests.P003
{
    public class BackItUpMediaLibTests
    {
        [Fact]
        public void WatchedFolderIsAddedListedAndRemoved()
        {
            var library = MediaLibrary.Instance;
            // A fresh folder named by a GUID, so no other run holds the same path; the finally
            // block deletes it on every exit, the early return included.
            string dir = Path.Combine(Path.GetTempPath(), "p003-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // The shared index names folders by Windows paths (MediaPath(string)); others are refused.
                if (Path.DirectorySeparatorChar != '\\')
                {
                    Assert.Throws<MediaPathException>(() => library.AddWatchedFolder(dir));
                    return;
                }
                library.AddWatchedFolder(dir);
                library.RefreshWatchedFolder();
                // Trimming trailing backslashes lets a listed path such as dir plus "\" still
                // equal dir.
                Assert.Contains(library.WatchedFolders, folder => folder.LocalPath.TrimEnd('\\') == dir);

                library.RemoveWatchedFolder(dir);
                library.RefreshWatchedFolder();
                Assert.DoesNotContain(library.WatchedFolders, folder => folder.LocalPath.TrimEnd('\\') == dir);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void OnlyMediaCategoriesAreValidAndGiveTheirExtensions()
        {
            var library = MediaLibrary.Instance;
            // The valid categories must be exactly these three, in this order; Documents is
            // outside them, so asking for its extensions throws.
            Assert.Equal(new[] { CategoryType.Pictures, CategoryType.Music, CategoryType.Videos }, library.ValidCategories.Select(c => c.Category).ToArray());
            Assert.Contains(".JPG", library.GetExtensionsOfCategory(CategoryType.Pictures));
            Assert.Contains(".MP3", library.GetExtensionsOfCategory(CategoryType.Music));
            Assert.Throws<ArgumentOutOfRangeException>(() => library.GetExtensionsOfCategory(CategoryType.Documents));
        }
    }
}
