using System.Windows;
using System.Windows.Controls;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// A row of a TreeListControl; its child rows are TreeListViewItems too.
    /// </summary>
    public class TreeListViewItem : TreeViewItem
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
