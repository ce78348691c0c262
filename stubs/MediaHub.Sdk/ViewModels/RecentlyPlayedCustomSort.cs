// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// RecentlyPlayedCustomSort: the sort of recently played items, last played first, after the view's own columns.

using System.ComponentModel;

namespace Elnolin.Sdk.ViewModels
{
    public class RecentlyPlayedCustomSort : CustomSort
    {
        public RecentlyPlayedCustomSort()
            : base(null, null, By("LastPlayedTime", ListSortDirection.Descending))
        {
        }
    }
}
