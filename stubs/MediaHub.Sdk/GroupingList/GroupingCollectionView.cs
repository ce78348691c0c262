// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// GroupingCollectionView: a list view whose groups (by its group descriptions) are typed, so the
// items of each group can be counted.

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace Elnolin.Sdk.GroupingList
{
    public class GroupingCollectionView : ListCollectionView
    {
        public GroupingCollectionView(IList list)
            : base(list)
        {
        }

        public new IEnumerable<CollectionViewGroup> Groups
        {
            get { return base.Groups == null ? Enumerable.Empty<CollectionViewGroup>() : base.Groups.OfType<CollectionViewGroup>(); }
        }
    }
}
