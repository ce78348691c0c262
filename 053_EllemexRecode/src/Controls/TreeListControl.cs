using System.Windows;
using System.Windows.Controls;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// A tree whose rows are TreeListViewItems, so that every row can be laid out as a list row.
    /// </summary>
    public class TreeListControl : TreeView
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListViewItem;
        }
    }
}
