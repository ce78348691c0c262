// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTBookmark: runtime control: bookmarks serialized to a stream, keyed by media id.
using System.Runtime.InteropServices.ComTypes;

namespace NMPlaybackComponentLib
{
    public interface INMPCRTBookmark
    {
        void BookmarkSerializeToStream(IStream stream);
        void BookmarkUnserializeFromStream(IStream stream);
        string BookmarkGetMediaID();
    }
}
