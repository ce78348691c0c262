using System.Windows;
using System.Windows.Controls;

namespace _treeListView
{
	/// <summary>
	/// A row of a TreeListView; its child rows are TreeListViewItems as well, so every level uses
	/// the column layout.
	/// </summary>
	internal class TreeListViewItem : TreeViewItem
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
