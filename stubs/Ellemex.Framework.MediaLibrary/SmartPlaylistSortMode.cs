// Stand-in for the suite's media library, absent from the first commit: how a smart album's items
// are ordered (SmartAlbum.SortMode).
namespace Ellemex.Framework.MediaLibrary
{
    public enum SmartPlaylistSortMode
    {
        MediaKind,
        Path,
        ItemCreationTime
    }
}
