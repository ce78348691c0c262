// Stand-in for the suite's media library, absent from the first commit: a row of the media item
// table (one per file): its key, whether the user marked it, its media kind as text, its state.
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
