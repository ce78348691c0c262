// Stand-in for the suite's media library, absent from the first commit: an entry of a playlist's
// queue (one per playlist file): the queue (the playlist), the file's media item key and the
// entry's state (that of the media item).
namespace Ellemex.Framework.MediaLibrary
{
    public class FileInQueue
    {
        public long FKQueue { get; set; }

        public long FilePropertyId { get; set; }

        public int StateInternal { get; set; }
    }
}
