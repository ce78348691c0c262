/*
 * Checks PathMapper, which maps media paths to object ids and back and keeps an indexed feed of
 * renames. Its database lies under a fresh temporary folder. The paths need not exist on disk,
 * except where a test creates a folder. Each test gets its own mapper, which is disposed before
 * the folder is deleted.
 */
using System;
using System.IO;
using System.Linq;
using Ellemex.Framework.ObjectIdPathMapper;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Xunit;

namespace Suite.Tests.P040
{
    public class PathMapperTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "p040-" + Guid.NewGuid().ToString("N"));
        private readonly PathMapper mapper;

        public PathMapperTests()
        {
            Directory.CreateDirectory(dir);
            mapper = new PathMapper(Path.Combine(dir, "db", "PathMapper.db"), null);
        }

        public void Dispose()
        {
            mapper.Dispose();
            Directory.Delete(dir, true);
        }

        private MediaPath PathOf(string name)
        {
            return new MediaPath(new Uri(Path.Combine(dir, name)));
        }

        [Fact]
        public void MapsPathsToIdsAndBack()
        {
            var ids = mapper.GetObjectIds(new IMediaPath[] { PathOf("a.jpg"), PathOf("b b.jpg") }).ToList();

            // Two files in one folder share a folder id. The base name keeps the URI-escaped form,
            // so the space is stored as %20.
            Assert.Equal(ids[0].FolderId, ids[1].FolderId);
            Assert.Equal("b%20b.jpg", ids[1].BaseName);
            Assert.Equal(ids[0], mapper.GetObjectId(PathOf("a.jpg")));
            // Mapping back unescapes the name, so the id returns the original local path with its
            // space.
            Assert.Equal(Path.Combine(dir, "a.jpg"), mapper.GetPathToObject(ids[0]).FindUri().LocalPath);
            Assert.Equal(Path.Combine(dir, "b b.jpg"), mapper.GetPathToObject(ids[1]).FindUri().LocalPath);
        }

        [Fact]
        public void RenameIsRecordedAndTheOldIdLeadsToTheNewPath()
        {
            long before = mapper.LastChangeIndex;
            // Neither file exists; the rename changes only the mapping.
            var change = mapper.Rename(PathOf("old.jpg"), PathOf("new.jpg"));

            // Single() requires exactly one change between the index taken before the rename and
            // the one after it.
            var fed = mapper.GetChangesBetweenIndexes(before, mapper.LastChangeIndex).Single();
            // After the rename, the old path still yields the id given as the change's old value.
            Assert.Equal(mapper.GetObjectId(PathOf("old.jpg")), fed.OldValue);
            Assert.Equal(change.NewValue, fed.NewValue);
            Assert.Equal(Path.Combine(dir, "new.jpg"), mapper.GetPathToObject(fed.NewValue).FindUri().LocalPath);
        }

        [Fact]
        public void RenamedFolderGivenInAnotherCaseLeadsToTheNewPath()
        {
            // Getting the id first records the Photos folder in its original case.
            var id = mapper.GetObjectId(PathOf(Path.Combine("Photos", "a.jpg")));
            // The folder is given as "photos" in lower case, yet the rename applies to the stored
            // "Photos", and the id now resolves under Pics.
            mapper.RenameFolder(new MediaPath(new Uri(Path.Combine(dir, "photos")), true), new MediaPath(new Uri(Path.Combine(dir, "Pics")), true));
            Assert.Equal(Path.Combine(dir, "Pics", "a.jpg"), mapper.GetPathToObject(id).FindUri().LocalPath);
        }

        [Fact]
        public void RenameAcrossFoldersAndMoveWithinAFolderAreRefused()
        {
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            // Rename refuses a target in another folder, and Move refuses a path moved onto
            // itself.
            Assert.Throws<PathMapperException>(() => mapper.Rename(PathOf("x.jpg"), PathOf(Path.Combine("sub", "y.jpg"))));
            Assert.Throws<PathMapperException>(() => mapper.Move(PathOf("x.jpg"), PathOf("x.jpg")));
            // Neither refusal records a change, so the feed from index 0 is empty.
            Assert.Empty(mapper.GetChangesBetweenIndexes(0, mapper.LastChangeIndex));
        }
    }
}
