// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// MainViewMode: names of the view modes of the host's main area.

namespace Elnolin.Sdk.ViewModels
{
    public static class MainViewMode
    {
        public const string PhotoVideoRecentlySmartAlbum = "MainViewMode.PhotoVideoRecentlySmartAlbum";
    }
}
