// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ViewMode: names of the host's view modes (the contract names views and view models are
// exported under).

namespace Elnolin.Sdk.ViewModels
{
    public static class ViewMode
    {
        public const string MusicBrowsing = "ViewMode.MusicBrowsing";
        public const string SongBrowsing = "ViewMode.SongBrowsing";
        public const string ImageSearch = "ViewMode.ImageSearch";
    }
}
