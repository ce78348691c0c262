// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// DetailViewGroupFactory: makes the groups of a music detail view: one per album, the albums in the
// order of their items (the view sorts the items with its own comparer, so the factory keeps none).

using System.Collections;
using System.ComponentModel;
using System.Windows.Data;

namespace Elnolin.Sdk.ViewModels
{
    public class DetailViewGroupFactory
    {
        public DetailViewGroupFactory(IComparer itemComparer)
        {
        }

        public GroupDescription CreateGroupDescription()
        {
            return new PropertyGroupDescription("Album");
        }
    }
}
