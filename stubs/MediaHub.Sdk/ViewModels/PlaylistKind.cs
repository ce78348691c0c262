// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// PlaylistKind: what a sidebar playlist holds; the host's own recently-played and all-music
// lists are kinds of their own.

namespace Elnolin.Sdk.ViewModels
{
    public enum PlaylistKind
    {
        Normal,
        RecentlyPlayed,
        AllMusics
    }
}
