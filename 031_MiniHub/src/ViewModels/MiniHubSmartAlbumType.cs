/*
 * Smart album kinds; the music smart playlist handles RecentlyAdded, RecentlyPlayed and Rated.
 */
namespace MiniHub.ViewModels
{
    public enum MiniHubSmartAlbumType
    {
        None,
        RecentlyAdded,
        RecentlyModified,
        RecentlyPlayed,
        Rated,
        Normal,
        FolderSearch,
    }
}
