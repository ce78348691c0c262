// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// CustomSort: compares media items by a list of sort descriptions (property name and direction),
// the first that tells them apart deciding; SortDescriptions are the view's own columns, which
// come after the ones the sort puts first and before those it puts last.

using System.Collections;
using System.ComponentModel;
using System.Linq;

namespace Elnolin.Sdk.ViewModels
{
    public abstract class CustomSort : IComparer
    {
        private readonly SortDescriptionCollection first;
        private readonly SortDescriptionCollection last;

        protected CustomSort(SortDescriptionCollection first, SortDescriptionCollection sortDescriptions, SortDescriptionCollection last)
        {
            this.first = first ?? new SortDescriptionCollection();
            SortDescriptions = sortDescriptions ?? new SortDescriptionCollection();
            this.last = last ?? new SortDescriptionCollection();
        }

        public SortDescriptionCollection SortDescriptions { get; private set; }

        public int Compare(object x, object y)
        {
            foreach (var description in first.Concat(SortDescriptions).Concat(last))
            {
                int result = Comparer.Default.Compare(GetValue(x, description.PropertyName), GetValue(y, description.PropertyName));
                if (result != 0)
                {
                    return description.Direction == ListSortDirection.Ascending ? result : -result;
                }
            }

            return 0;
        }

        private static object GetValue(object item, string propertyName)
        {
            if (item == null)
            {
                return null;
            }

            var property = item.GetType().GetProperty(propertyName);
            return property != null ? property.GetValue(item, null) : null;
        }

        protected static SortDescriptionCollection By(string propertyName, ListSortDirection direction)
        {
            return new SortDescriptionCollection { new SortDescription(propertyName, direction) };
        }
    }
}
