// Stand-in for the suite's media library, absent from the first commit: an entry of a playlist's
// queue: the queue, the file's media item key and the entry's state.
namespace Ellemex.Framework.MediaLibrary
{
    public class FileInQueue
    {
        public long FKQueue { get; set; }

        public long FilePropertyId { get; set; }

        public int StateInternal { get; set; }
    }
}
