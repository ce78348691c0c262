// Stand-in for the suite's media library, absent from the first commit: how a playlist's items are
// ordered (Playlist.SortingMode).
namespace Ellemex.Framework.MediaLibrary
{
    public enum PlaylistSortMode
    {
        CreationTime,
        InternalFirst,
        Alphabetical,
        CustomUser
    }
}
