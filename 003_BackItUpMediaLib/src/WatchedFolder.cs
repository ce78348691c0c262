/*
 * Holds a folder's local path, its last path segment as a name, and a selection flag.
 */
using System.IO;

namespace BackItUp.MediaLib
{
    public class WatchedFolder
    {
        public string LocalPath { get; private set; }
        public string FolderName { get; private set; }
        public bool IsSelected { get; set; }

        public string DisplayName
        {
            // Path.GetFileName returns an empty string for a root or a path ending in a separator,
            // e.g. C:\, so such folders show their full path.
            get { return string.IsNullOrEmpty(FolderName) ? LocalPath : FolderName; }
        }

        public override string ToString()
        {
            return DisplayName ?? base.ToString();
        }

        private WatchedFolder()
        {
        }

        public WatchedFolder(string fullPath)
        {
            this.LocalPath = fullPath;
            this.FolderName = Path.GetFileName(LocalPath);
        }


    }
}
