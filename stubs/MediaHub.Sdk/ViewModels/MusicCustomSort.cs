// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// MusicCustomSort: the sort of music lists: the given leading columns, the view's columns, then the
// given trailing ones (without any: by display name).

using System.ComponentModel;

namespace Elnolin.Sdk.ViewModels
{
    public class MusicCustomSort : CustomSort
    {
        public MusicCustomSort()
            : base(null, null, By("DisplayName", ListSortDirection.Ascending))
        {
        }

        public MusicCustomSort(SortDescriptionCollection first, SortDescriptionCollection sortDescriptions, SortDescriptionCollection last)
            : base(first, sortDescriptions, last)
        {
        }
    }
}
