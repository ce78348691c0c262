// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// DetailViewGroupFactory: makes the groups of a music detail view: one per album, the albums in the
// order of their items under the given comparer.

using System.Collections;
using System.ComponentModel;
using System.Windows.Data;

namespace Elnolin.Sdk.ViewModels
{
    public class DetailViewGroupFactory
    {
        public DetailViewGroupFactory(IComparer itemComparer)
        {
            ItemComparer = itemComparer;
        }

        public IComparer ItemComparer { get; private set; }

        public GroupDescription CreateGroupDescription()
        {
            return new PropertyGroupDescription("Album");
        }
    }
}
