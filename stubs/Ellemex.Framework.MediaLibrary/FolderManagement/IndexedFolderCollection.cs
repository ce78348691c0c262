// Stand-in for the suite's media library, absent from the first commit: the folders the library
// indexes (a table of the library's store), in the order they were added; removing a deleted
// folder takes it out of the list, SaveChanges stores the list.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Ellemex.Framework.MediaLibrary.FolderManagement
{
    public class IndexedFolderCollection : IEnumerable<IndexedFolder>
    {
        private readonly Entities entities;

        internal IndexedFolderCollection(Entities entities)
        {
            this.entities = entities;
        }

        public void Add(IndexedFolder folder)
        {
            entities.IndexedFolders.Add(folder);
        }

        public void Remove(Drive drive, string folderPath)
        {
            string path = folderPath.TrimEnd('\\', '/');
            entities.IndexedFolders.RemoveAll(folder => folder.Drive == drive && string.Equals(folder.FolderPath.TrimEnd('\\', '/'), path, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Stores the list (with the library's other changes); no one listens for the notification.
        /// </summary>
        public void SaveChanges(bool notify)
        {
            entities.Commit();
        }

        public IEnumerator<IndexedFolder> GetEnumerator()
        {
            return entities.IndexedFolders.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
