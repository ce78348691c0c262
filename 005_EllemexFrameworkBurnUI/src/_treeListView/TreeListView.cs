/*
 * Provides a TreeView that wraps its items in TreeListViewItem containers and carries a
 * GridViewColumnCollection and a CornerRadius as dependency properties. LevelToIndentConverter
 * turns an item's nesting level into a left margin.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace _treeListView
{
	internal class TreeListView : TreeView
	{
		internal TreeListView()
		{
			// Each instance gets its own collection, because the registered default is null.
			Columns = new GridViewColumnCollection();
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new TreeListViewItem();
		}

		/// <summary>
		/// Items that are already TreeListViewItem serve as their own containers. Every other item
		/// gets a new one from GetContainerForItemOverride.
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is TreeListViewItem;
		}

		public GridViewColumnCollection Columns
		{
			get
			{
				return (GridViewColumnCollection)GetValue(ColumnsProperty);
			}
			set
			{
				SetValue(ColumnsProperty, value);
			}
		}

		public CornerRadius CornerRadius
		{
			get
			{
				return (CornerRadius)GetValue(CornerRadiusProperty);
			}
			set
			{
				SetValue(CornerRadiusProperty, value);
			}
		}

		public static readonly DependencyProperty ColumnsProperty =
			DependencyProperty.Register("Columns", typeof(GridViewColumnCollection), typeof(TreeListView), new UIPropertyMetadata(null));

		public static readonly DependencyProperty CornerRadiusProperty =
			DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(TreeListView));
	}

	internal class LevelToIndentConverter : IValueConverter
	{
		private const double c_IndentSize = 24.0;

		public object Convert(object o, Type type, object parameter, CultureInfo culture)
		{
			// The left margin is the level times 24, e.g. level 2 gives 48. The value must be a
			// boxed int, or the cast throws.
			return new Thickness((int)o * c_IndentSize, 0, 0, 0);
		}

		public object ConvertBack(object o, Type type, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
