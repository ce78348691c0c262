// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// MediaItemDisplayMode: how a browsing view shows its media items.

namespace Elnolin.Sdk.ViewModels
{
    public enum MediaItemDisplayMode
    {
        Multi = 1,
    }
}
