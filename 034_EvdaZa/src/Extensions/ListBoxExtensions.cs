/*
 * Extension methods that select, scroll and query a ListBox. Three members of ListBox,
 * ItemsControl and VirtualizingPanel, public or not, are looked up by name through reflection once
 * and invoked on each call. ScrollIndexIntoView runs the scroll at once when item containers are
 * already generated; otherwise it queues the scroll on the dispatcher. The group and index checks
 * build on HasItems, so an empty list counts as having no groups and no valid index.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Collections;

namespace EvdaZa.Extensions
{
	public static class ListBoxExtensions
	{
		#region Members

		/// <summary>
		/// Resolved once when the type is first used and shared by every call.
		/// </summary>
		private static MethodInfo setSelectedItemsMethod = typeof(ListBox).GetMethod("SetSelectedItems", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		private static PropertyInfo getItemsHostProperty = typeof(ItemsControl).GetProperty("ItemsHost", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		private static MethodInfo bringIndexIntoViewMethod = typeof(VirtualizingPanel).GetMethod("BringIndexIntoView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

		#endregion

		public static bool SetSelectedItemRange(this ListBox listBox, int firstItemIndex, int lastItemIndex)
		{
			if (listBox == null)
			{
				throw new ArgumentNullException(nameof(listBox));
			}

			// The range is inclusive at both ends: first 2 and last 4 give Skip(2).Take(3), the
			// items at 2, 3 and 4. If last is below first, the count is zero or negative and the
			// list is empty.
			var itemsRange = listBox.Items.Cast<object>().Skip(firstItemIndex).Take(lastItemIndex - firstItemIndex + 1).ToList();

			// ReSharper disable PossibleNullReferenceException
			return (bool)setSelectedItemsMethod.Invoke(listBox, new object[] { itemsRange });
			// ReSharper restore PossibleNullReferenceException
		}

		/// <summary>
		/// Hands the enumerable to the same reflected method without copying it or checking its
		/// contents.
		/// </summary>
		public static bool SetSelectedItemCollection(this ListBox listBox, IEnumerable items)
		{
			// ReSharper disable PossibleNullReferenceException
			return (bool)setSelectedItemsMethod.Invoke(listBox, new object[] { items });
			// ReSharper restore PossibleNullReferenceException
		}

		public static void ScrollIndexIntoView(this ListBox listBox, int itemIndex)
		{
			if (listBox == null)
			{
				throw new ArgumentNullException(nameof(listBox));
			}

			// When containers are not generated yet, the scroll is queued at Loaded priority so it
			// runs after dispatcher work at higher priorities.
			if (listBox.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
			{
				InternalScrollIndexIntoView(listBox, itemIndex);
			}
			else
			{
				listBox.Dispatcher.BeginInvoke(
					DispatcherPriority.Loaded,
					new Action(() =>
					InternalScrollIndexIntoView(listBox, itemIndex)));
			}
		}

		private static void InternalScrollIndexIntoView(ListBox listBox, int itemIndex)
		{
			if (listBox == null)
			{
				throw new ArgumentNullException(nameof(listBox));
			}

			if ((listBox.Items != null))
			{
				// An out-of-range index is ignored without an error, which matters because a
				// queued call can run after the items have changed.
				if ((itemIndex >= 0) &&
					(itemIndex < listBox.Items.Count))
				{
					// When the items host is a virtualizing panel, the scroll goes by index;
					// otherwise the item object is passed to ScrollIntoView.
					var itemsPanel = getItemsHostProperty.GetValue(listBox, null) as VirtualizingPanel;
					if (itemsPanel != null)
					{
						// ReSharper disable PossibleNullReferenceException
						bringIndexIntoViewMethod.Invoke(itemsPanel, new object[] { itemIndex });
						// ReSharper restore PossibleNullReferenceException
					}
					else
					{
						listBox.ScrollIntoView(listBox.Items[itemIndex]);
					}
				}
			}
		}

		public static bool HasItems(this ListBox listBox)
		{
			if (listBox == null)
			{
				throw new ArgumentNullException(nameof(listBox));
			}

			return (listBox.Items != null) && (listBox.Items.Count > 0);
		}

		public static bool HasGroups(this ListBox listBox)
		{
			if (listBox == null)
			{
				throw new ArgumentNullException(nameof(listBox));
			}

			// Checking HasItems first means an empty list reports no groups even if Groups holds
			// entries.
			return listBox.HasItems() && (listBox.Items.Groups != null) && (listBox.Items.Groups.Count > 0);
		}

		public static bool IsValidItemIndex(this ListBox listBox, int itemIndex)
		{
			if (listBox == null)
			{
				throw new ArgumentNullException(nameof(listBox));
			}

			return listBox.HasItems() && listBox.Items.IsValidIndex(itemIndex);
		}

		public static bool IsValidGroupIndex(this ListBox listBox, int groupIndex)
		{
			if (listBox == null)
			{
				throw new ArgumentNullException(nameof(listBox));
			}

			return listBox.HasGroups() && listBox.Items.Groups.IsValidIndex(groupIndex);
		}
	}
}
