// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// RatedCustomSort: the sort of rated items, best rated first, after the view's own columns.

using System.ComponentModel;

namespace Elnolin.Sdk.ViewModels
{
    public class RatedCustomSort : CustomSort
    {
        public RatedCustomSort()
            : base(null, null, By("Rating", ListSortDirection.Descending))
        {
        }
    }
}
