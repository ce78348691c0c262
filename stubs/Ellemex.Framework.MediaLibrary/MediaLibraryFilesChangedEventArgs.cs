// Stand-in for the suite's media library, absent from the first commit: the files a save of the
// library removed.
using System;
using System.Collections.Generic;

namespace Ellemex.Framework.MediaLibrary
{
    public class MediaLibraryFilesChangedEventArgs : EventArgs
    {
        internal MediaLibraryFilesChangedEventArgs(IEnumerable<File> deleted)
        {
            Deleted = deleted;
        }

        public IEnumerable<File> Deleted { get; private set; }
    }
}
