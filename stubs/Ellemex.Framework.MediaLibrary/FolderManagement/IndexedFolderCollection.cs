// Stand-in for the suite's media library, absent from the first commit: the folders the library
// indexes, in the order they were added; removing a deleted folder takes it out of the list.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Ellemex.Framework.MediaLibrary.FolderManagement
{
    public class IndexedFolderCollection : IEnumerable<IndexedFolder>
    {
        private readonly List<IndexedFolder> folders = new List<IndexedFolder>();

        public void Add(IndexedFolder folder)
        {
            folders.Add(folder);
        }

        public void Remove(Drive drive, string folderPath)
        {
            string path = folderPath.TrimEnd('\\', '/');
            folders.RemoveAll(folder => folder.Drive == drive && string.Equals(folder.FolderPath.TrimEnd('\\', '/'), path, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The list lives in memory, so there is nothing to write.
        /// </summary>
        public void SaveChanges(bool notify)
        {
        }

        public IEnumerator<IndexedFolder> GetEnumerator()
        {
            return folders.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
