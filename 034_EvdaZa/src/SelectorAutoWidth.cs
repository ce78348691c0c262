using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Diagnostics.CodeAnalysis;
namespace EvdaZa
{
	/// <summary>
	/// A behavior that calculates the max width of all items in a selector and
	/// sets this width onto another specified object. Typically, the other object is an object in
	/// the template of the selector. This can be used to equalize the size of items in
	/// a listbox, combobox, etc...
	/// </summary>
	public class SelectorAutoWidth
	{
		#region Attached Properties

		/// <summary>
		/// Target Attached Dependency Property
		/// </summary>
		public static readonly DependencyProperty TargetProperty =
			DependencyProperty.RegisterAttached("Target", typeof(FrameworkElement), typeof(SelectorAutoWidth),
				new PropertyMetadata(Target_Changed));

		/// <summary>
		/// Gets the Target property. This dependency property indicates the element that receives the calculated width.
		/// </summary>
		public static FrameworkElement GetTarget(DependencyObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			return (FrameworkElement)obj.GetValue(TargetProperty);
		}

		/// <summary>
		/// Sets the Target property.  This dependency property indicates the element that receives the calculated width.
		/// </summary>
		public static void SetTarget(DependencyObject obj, FrameworkElement value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			obj.SetValue(TargetProperty, value);
		}


		/// <summary>
		/// Handles changes to the Target property.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "EvdaZa.SelectorAutoWidth", Justification = "This object is referenced by the event handlers.")]
		private static void Target_Changed(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Target can be set on any element, but only a Selector is measured. Every change of
			// Target creates another instance with its own handlers.
			Selector target = sender as Selector;
			if (target == null)
			{
				return;
			}
			// Nothing keeps this instance alive except the event handlers it registers on the
			// selector.
			new SelectorAutoWidth(target);
		}

		#endregion 

		private Selector selector;

		private SelectorAutoWidth(Selector selector)
		{
			this.selector = selector;
			selector.ItemContainerGenerator.ItemsChanged += new ItemsChangedEventHandler(ItemContainerGenerator_ItemsChanged);
			selector.Loaded += new RoutedEventHandler(selector_Loaded);
			selector.Unloaded += new RoutedEventHandler(selector_Unloaded);
			// Before the selector is loaded this returns at once; the Loaded handler then does the
			// first measurement.
			CalculateSize();
		}


		private void selector_Loaded(object sender, RoutedEventArgs e)
		{
			CalculateSize();
		}

		private void selector_Unloaded(object sender, RoutedEventArgs e)
		{
			// Removing the handlers drops the last references to this instance. A later reload
			// does not re-measure unless Target changes again.
			selector.ItemContainerGenerator.ItemsChanged -= new ItemsChangedEventHandler(ItemContainerGenerator_ItemsChanged);
			selector.Loaded -= new RoutedEventHandler(selector_Loaded);
			selector.Unloaded -= new RoutedEventHandler(selector_Unloaded);
			selector = null;
		}

		private void CalculateSize()
		{
			// Measuring items needs a loaded visual tree.
			if (!selector.IsLoaded)
			{
				return;
			}
			// save the selector's state
			bool? isSynchronizedWithCurrentItem = selector.IsSynchronizedWithCurrentItem;
			int selectedIndex = selector.SelectedIndex;

			// just a temp value to modify
			double maxWidth = 0;
			// Clearing Width to auto lets DesiredSize follow the content instead of an earlier
			// fixed width. The selector keeps the auto width afterwards.
			selector.Width = Double.NaN; // auto
			selector.IsSynchronizedWithCurrentItem = false; // don't modify the SelectedIndex value because we're using that to read values

			// loop through each item, calculating its desired width as we go
			for (int i = 0; i < selector.Items.Count; i++)
			{
				// modify the selected index because that's the only way to get the ContentPresenter to load into view (and it's virtualized)
				selector.SelectedIndex = i;
				// this makes the selector generate the selected item
				selector.UpdateLayout();
				// calculate the desired width (doesn't work without this)
				selector.Measure(new Size(Double.MaxValue, Double.MaxValue));
				// get the max width of all the selected item
				maxWidth = Math.Max(selector.DesiredSize.Width, maxWidth);

			}

			// reset back to the original values
			selector.SelectedIndex = selectedIndex;
			// The index is restored before synchronization is turned back on, so the temporary
			// selections never move the collection view's current item. The target gets the widest
			// item plus 0.1, rounded up: 120.0 gives 121, 120.95 gives 122, and no items gives 1.
			selector.IsSynchronizedWithCurrentItem = isSynchronizedWithCurrentItem;

			// set the target's width to the max width of the selector
			GetTarget(selector).Width = Math.Ceiling(maxWidth + .1);
		}

		private void ItemContainerGenerator_ItemsChanged(object sender, ItemsChangedEventArgs e)
		{
			// when items are added or removed, update the width, but not for a reset change
			if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
			{
				// Reset notifications are ignored; only adds, removes, replaces and moves trigger
				// a new measurement.
				CalculateSize();
			}
		}
	}
}
