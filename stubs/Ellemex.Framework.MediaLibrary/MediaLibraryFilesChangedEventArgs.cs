// Stand-in for the suite's media library, absent from the first commit: the files a save of the
// library added, modified (each with the names of its changed properties in ChangedProperties) and
// deleted.
using System;
using System.Collections.Generic;

namespace Ellemex.Framework.MediaLibrary
{
    public class MediaLibraryFilesChangedEventArgs : EventArgs
    {
        internal MediaLibraryFilesChangedEventArgs(IEnumerable<File> deleted, IEnumerable<File> added, IEnumerable<File> modified)
        {
            Deleted = deleted;
            Added = added;
            Modified = modified;
        }

        public IEnumerable<File> Deleted { get; private set; }

        public IEnumerable<File> Added { get; private set; }

        public IEnumerable<File> Modified { get; private set; }
    }
}
