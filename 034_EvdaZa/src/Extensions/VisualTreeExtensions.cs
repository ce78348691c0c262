using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace EvdaZa.Extensions
{
	/// <summary>
	/// Walks up the visual tree (the logical tree for elements outside it, such as a Run in a
	/// TextBlock) to find ancestors.
	/// </summary>
	public static class VisualTreeExtensions
	{
		/// <summary>
		/// The nearest ancestor of type T, not counting the element itself; null if none.
		/// </summary>
		public static T TryFindAncestor<T>(this DependencyObject element) where T : DependencyObject
		{
			return TryFindAncestor<T>(element, null, item => true);
		}

		/// <summary>
		/// The nearest ancestor of type T that matches the predicate; null if none.
		/// </summary>
		public static T TryFindAncestor<T>(this DependencyObject element, Func<T, bool> predicate) where T : DependencyObject
		{
			return TryFindAncestor<T>(element, null, predicate);
		}

		/// <summary>
		/// The nearest ancestor of type T that matches the predicate, searching no higher than
		/// stopAt (which itself is not tested); null if none.
		/// </summary>
		public static T TryFindAncestor<T>(this DependencyObject element, DependencyObject stopAt, Func<T, bool> predicate) where T : DependencyObject
		{
			if (element == null)
				throw new ArgumentNullException("element");
			if (predicate == null)
				throw new ArgumentNullException("predicate");

			for (DependencyObject parent = GetParent(element); parent != null && parent != stopAt; parent = GetParent(parent))
			{
				var candidate = parent as T;
				if (candidate != null && predicate(candidate))
					return candidate;
			}
			return null;
		}

		/// <summary>
		/// The element itself when it is a T, else its nearest ancestor of type T; null if none.
		/// </summary>
		public static T TryFindSelfOrAncestor<T>(this DependencyObject element) where T : DependencyObject
		{
			if (element == null)
				throw new ArgumentNullException("element");

			return element as T ?? element.TryFindAncestor<T>();
		}

		/// <summary>
		/// The root of the visual tree that holds the element.
		/// </summary>
		public static DependencyObject FindTopAncestor(this DependencyObject element)
		{
			return DragDropUtilities.FindTopAncestor(element);
		}

		/// <summary>
		/// The item container of the items control that holds the element; null if none.
		/// </summary>
		public static FrameworkElement GetItemContainer(this ItemsControl itemsControl, DependencyObject element)
		{
			return DragDropUtilities.GetItemContainer(itemsControl, element);
		}

		/// <summary>
		/// The realized item container nearest to the mouse position of the drag; null if none.
		/// </summary>
		public static FrameworkElement GetNearestContainer(this ItemsControl itemsControl, DragEventArgs e)
		{
			return DragDropUtilities.GetNearestContainer(itemsControl, e);
		}

		private static DependencyObject GetParent(DependencyObject element)
		{
			if (element is Visual || element is Visual3D)
				return VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);

			var contentElement = element as FrameworkContentElement;
			if (contentElement != null)
				return contentElement.Parent;

			return LogicalTreeHelper.GetParent(element);
		}
	}
}
