// Stand-in for the suite's media library, absent from the first commit: the library keys of dragged
// files, the drag-and-drop format by which library views hand files to each other.
using System;
using System.Collections.Generic;

namespace Ellemex.MediaLibrary
{
    [Serializable]
    public class FileKeyList : List<long>
    {
        public bool Empty
        {
            get { return Count == 0; }
        }
    }
}
