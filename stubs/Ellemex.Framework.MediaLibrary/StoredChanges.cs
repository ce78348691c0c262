// Stand-in for the suite's media library, absent from the first commit: what a save of the library's
// tables wrote: the rows added, the rows modified (with the names of their changed columns) and the
// rows deleted.
using System.Collections.Generic;

namespace Ellemex.Framework.MediaLibrary
{
    internal sealed class StoredChanges
    {
        public StoredChanges()
        {
            Added = new List<object>();
            Modified = new List<KeyValuePair<object, string[]>>();
            Deleted = new List<object>();
        }

        public List<object> Added { get; private set; }

        public List<KeyValuePair<object, string[]>> Modified { get; private set; }

        public List<object> Deleted { get; private set; }
    }
}
