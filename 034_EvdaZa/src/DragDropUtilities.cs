namespace EvdaZa {
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Media;
	using EvdaZa.Extensions;

	/// <summary>Helper to simplify implementation of drag and drop.</summary>
	public static class DragDropUtilities
	{
		/// <summary>Get the <see cref="FrameworkElement"/> for an item inside an <see cref="ItemsControl"/>.</summary>
		/// <param name="itemsControl"><see cref="ItemsControl"/> which contains <paramref name="item"/>.</param>
		/// <param name="item"><see cref="FrameworkElement"/> which is an item within <paramref name="itemsControl"/>.</param>
		/// <returns><see cref="FrameworkElement"/> representing item.</returns>
		public static FrameworkElement GetItemContainer(ItemsControl itemsControl, DependencyObject item)
		{
			if (itemsControl == null) {
				throw new ArgumentNullException("itemsControl");
			}

			if (item == null) {
				throw new ArgumentNullException("item");
			}

			var generator = itemsControl.ItemContainerGenerator;
			// Walks up from item to the first ContentControl that the generator knows as a
			// container of itemsControl.
			var container = item.TryFindAncestor<ContentControl>(itemsControl, x => generator.IndexFromContainer(x) >= 0);
			// With grouping, the container found can be a GroupItem rather than an item container,
			// so null is returned.
			if (container is GroupItem) {
				return null;
			}

			return container;
		}

		/// <summary>Determine the nearest item below the mouse position.</summary>
		/// <param name="itemsControl"><see cref="ItemsControl"/> for which the nearest container shall be looked up.</param>
		/// <param name="e"><see cref="DragEventArgs"/> the nearest container shall be looked up for.</param>
		/// <returns>Container which is closest to the current mouse position.</returns>
		public static FrameworkElement GetNearestContainer(ItemsControl itemsControl, DragEventArgs e)
		{
			if (itemsControl == null) {
				throw new ArgumentNullException("itemsControl");
			}

			if (itemsControl.Items.Count <= 0) {
				return null;
			}

			IItemContainerGenerator index = itemsControl.ItemContainerGenerator;
			var position = new GeneratorPosition(0, 0);
			FrameworkElement min = null;
			var minDiff = double.MaxValue;

			// The loop visits realized containers only, in generator order; it ends when
			// IndexFromGeneratorPosition returns a negative index past the last one.
			int count = index.IndexFromGeneratorPosition(position);
			while (count >= 0) {
				var container = (FrameworkElement)itemsControl.ItemContainerGenerator.ContainerFromIndex(count);
				if (container != null) {
					// e is checked only here, so a null e throws only if at least one container is
					// realized.
					if (e == null) {
						throw new ArgumentNullException("e");
					}

					// Example: a 100x20 container with no margin has center (50,10); a mouse at
					// (50,40) relative to it is at distance 30.
					Point center = new Point(container.Margin.Left + (container.ActualWidth * 0.5), container.Margin.Top + (container.ActualHeight * 0.5));
					double distance = (center - e.GetPosition(container)).Length;
					if (distance < minDiff) {
						minDiff = distance;
						min = container;
					}
				}

				position.Index++;
				count = index.IndexFromGeneratorPosition(position);
			}

			return min;
		}

		/// <summary>Tries to find the top most parent of the <paramref name="item"/></summary>
		/// <param name="item"><see cref="DependencyObject"/> whose top ancestor shall be retrieved.</param>
		/// <returns><see cref="DependencyObject"/> which is the top ancestor of <paramref name="item"/></returns>
		public static DependencyObject FindTopAncestor(DependencyObject item)
		{
			for (DependencyObject parent = VisualTreeHelper.GetParent(item); parent != null; parent = VisualTreeHelper.GetParent(item)) {
				item = parent;
			}

			return item;
		}

		/// <summary>Check if the position is in the first half of the element.</summary>
		/// <param name="container"><see cref="FrameworkElement"/> to check.</param>
		/// <param name="clickedPoint">Position relative to container.</param>
		/// <param name="hasVerticalOrientation">true if targetItem is ordered in a vertical <see cref="Orientation"/>.</param>
		/// <returns>True if position is in the first half of the element.</returns>
		public static bool IsInFirstHalf(FrameworkElement container, System.Windows.Point clickedPoint, bool hasVerticalOrientation)
		{
			if (container == null) {
				throw new ArgumentNullException("container");
			}

			if (hasVerticalOrientation) {
				// Example: for ActualHeight 40, Y 19.9 is in the first half and Y 20 is not.
				return clickedPoint.Y < (container.ActualHeight / 2);
			}

			return clickedPoint.X < (container.ActualWidth / 2);
		}

		/// <summary>Determines whether two positions define a large enough movement to start a drag.</summary>
		/// <param name="initialMousePosition">The original position of the mouse.</param>
		/// <param name="currentPosition">The new position of the mouse.</param>
		/// <returns><b>True</b> if the movement was large enough to start a drag operation, otherwise <b>fals</b>.</returns>
		public static bool IsMovementBigEnough(System.Windows.Point initialMousePosition, System.Windows.Point currentPosition)
		{
			// Movement along either axis alone is enough; each axis is compared with its own
			// system minimum, inclusive.
			return Math.Abs(currentPosition.X - initialMousePosition.X) >= SystemParameters.MinimumHorizontalDragDistance || Math.Abs(currentPosition.Y - initialMousePosition.Y) >= SystemParameters.MinimumVerticalDragDistance;
		}
	}

	/// <summary>Module containing extension methods for drag and drop routines.</summary>
	public static class DragDropExtensions
	{
		/// <summary>Check if a orientation is set in DragDropOrientations enumeration.</summary>
		/// <param name="self"><see cref="DragDropOrientations"/> to check.</param>
		/// <param name="orientation"><see cref="DragDropOrientations"/> to check if set.</param>
		/// <returns>True if orientation is part of self.</returns>
		public static bool IsOrientationSet(this DragDropOrientations self, DragDropOrientations orientation)
		{
			// Every flag in orientation must be set in self. If orientation has no flags set, the
			// result is always true.
			return (self & orientation) == orientation;
		}

		/// <summary>Check if <paramref name="e"/> holds drag source is current instance.</summary>
		/// <param name="e"><see cref="DragEventArgs"/> to check.</param>
		/// <returns>True if drag is from this instance.</returns>
		public static bool IsDragSourceInternal(this DragEventArgs e)
		{
			if (e == null) {
				throw new ArgumentNullException("e");
			}

			// A drag counts as internal when its data carries the DragDropHelper type as a format.
			return e.Data != null && e.Data.GetDataPresent(typeof(DragDropHelper));
		}
	}
}
