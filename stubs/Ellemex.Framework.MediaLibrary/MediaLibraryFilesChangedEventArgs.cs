// Stand-in for the suite's media library, absent from the first commit: the files a save of the
// library removed (and, from whoever reports them, the files added or modified).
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

        public IEnumerable<File> Added { get; private set; } = new File[0];

        public IEnumerable<File> Modified { get; private set; } = new File[0];
    }
}
