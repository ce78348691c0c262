// Stand-in for the suite's media library, absent from the first commit: a folder row that was
// renamed, with its new name.
using System;

namespace Ellemex.Framework.MediaLibrary
{
    public class FolderRenameEventArgs : EventArgs
    {
        public Folder Entity { get; set; }

        public string NewName { get; set; }
    }
}
