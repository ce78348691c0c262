// Stand-in for the suite's media library, absent from the first commit: a row of the media item
// table (one per file, its key the file's): whether the user marked it (a marked playlist holds it),
// its media kind as text, its state (ItemState: Deleted while the file is offline).
namespace Ellemex.Framework.MediaLibrary
{
    public class MediaItem
    {
        public long PKMediaItem { get; set; }

        public bool Flagged { get; set; }

        public string MediaKind { get; set; }

        public int StateInternal { get; set; }
    }
}
