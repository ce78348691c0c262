/*
 * String keys for music view modes; MusicSearchViewModel assigns Music.
 */
namespace MiniHub.ViewModels
{
    public static class MiniHubItemViewMode
    {
        public const string Music = "MiniHub.ItemViewMode.Music";
        public const string MusicStack = "MiniHub.ItemViewMode.MusicStack";
    }
}
