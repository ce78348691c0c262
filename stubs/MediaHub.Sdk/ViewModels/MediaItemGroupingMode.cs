// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// MediaItemGroupingMode: how a browsing view groups its media items.

namespace Elnolin.Sdk.ViewModels
{
    public enum MediaItemGroupingMode
    {
        None,
        SongAlphabetical
    }
}
