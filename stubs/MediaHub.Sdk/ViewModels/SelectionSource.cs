// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// SelectionSource: where a selection provider's items come from.

namespace Elnolin.Sdk.ViewModels
{
    public enum SelectionSource
    {
        Default,
        Items,
        Browsing,
        OriginalCollectionView,
        MediaBrowser,
        LibraryItems
    }
}
