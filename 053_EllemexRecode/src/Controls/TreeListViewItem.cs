using System.Windows;
using System.Windows.Controls;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// A row of a TreeListControl; its Level (0 for the top rows) gives the indent of its first
    /// column.
    /// </summary>
    public class TreeListViewItem : TreeViewItem
    {
        public int Level
        {
            get
            {
                var parent = ItemsControl.ItemsControlFromItemContainer(this) as TreeListViewItem;
                return parent != null ? parent.Level + 1 : 0;
            }
        }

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
