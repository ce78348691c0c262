// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// RecentlyAddedCustomSort: the sort of recently added items, newest first, after the view's own columns.

using System.ComponentModel;

namespace Elnolin.Sdk.ViewModels
{
    public class RecentlyAddedCustomSort : CustomSort
    {
        public RecentlyAddedCustomSort()
            : base(null, null, By("ItemImportTime", ListSortDirection.Descending))
        {
        }
    }
}
