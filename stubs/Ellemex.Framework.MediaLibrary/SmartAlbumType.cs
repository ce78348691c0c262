// Stand-in for the suite's media library, absent from the first commit: the kinds of smart album
// (the numbers stored as AlbumType).
namespace Ellemex.Framework.MediaLibrary
{
    public enum SmartAlbumType
    {
        RecentlyAdded = 1,
        RecentlyModified = 2,
        Rated = 3,
        Event = 8,
        TimeRange = 9
    }
}
