/*
 * Abstract WPF panel that hosts an owning ListBox's items and implements its scrolling, keyboard
 * navigation, mouse selection, focus tracking and type-ahead search, while derived classes supply
 * item size, wheel step and key targets. Each scroll offset is the To value of one of two
 * DoubleAnimations in a shared storyboard. The Set*Offset methods clamp a request, run the
 * storyboard against the AnimatedHorizontalOffset and AnimatedVerticalOffset properties, which
 * remeasure the panel, and notify the ScrollViewer. OnInitialized wires the animations; OnLoaded
 * then attaches handlers to the ListBox, disables its built-in text search, syncs FocusedItemIndex
 * with the selection and scrolls, and OnUnloaded detaches the handlers and clears the containers.
 * FocusedItemIndex is the state linking selection, navigation and focus: changing it scrolls its
 * item into view and can move keyboard focus onto that item's container.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using EvdaZa.Extensions;

namespace EvdaZa
{
	/// <summary>
	/// The panel acts as its own IScrollInfo; the abstract ItemSize, MouseWheelLineFactor and
	/// GetTargetIndexForKeyNavigation feed the line, wheel and arrow or page key handling defined
	/// here.
	/// </summary>
	public abstract class VirtualizingListBoxPanel : VirtualizingPanelBase, IScrollInfo, IScrollAnimation
	{
		/// <summary>
		/// Scroll animation is requested by default but has no effect until the deferred callback
		/// in OnLoaded sets isScrollAnimationEnabled. The search timer is created disabled;
		/// ItemsOwner_KeyDown starts it and its own tick stops it.
		/// </summary>
		protected VirtualizingListBoxPanel()
		{
			UseScrollAnimation = true;

			Loaded += self_Loaded;
			Unloaded += self_Unloaded;

			startSearchTimer = new DispatcherTimer(
				TimeSpan.FromMilliseconds(500),
				DispatcherPriority.Background,
				StartSearchTimer_Tick,
				Dispatcher) { IsEnabled = false };
		}

		/// <summary>
		/// Position of one item inside its CollectionViewGroup, filled by GetItemGroupInfo. Column,
		/// row and row count all divide by ItemsPerRow, so it must be positive.
		/// </summary>
		protected struct ItemGroupInfo
		{
			/// <summary>
			/// Gets or sets the index of the item.
			/// </summary>
			public int ItemIndex { get; set; }

			/// <summary>
			/// Gets or sets the index of the group containing the item.
			/// </summary>
			public int GroupIndex { get; set; }

			/// <summary>
			/// Gets or sets the index for the item in the group.
			/// </summary>
			public int ItemIndexInGroup { get; set; }

			/// <summary>
			/// Gets or sets the index of the first item in the group.
			/// </summary>
			public int FirstItemIndexInGroup { get; set; }

			/// <summary>
			/// Gets or sets the number of items in the group.
			/// </summary>
			public int ItemsInGroup { get; set; }

			/// <summary>
			/// Gets or sets the number of items per row.
			/// </summary>
			public int ItemsPerRow { get; set; }

			/// <summary>
			/// Gets the zero-based column number for the item in the group.
			/// </summary>
			public int ItemColumn
			{
				// With ItemsPerRow 4, item 9 of the group lies in column 9 % 4 = 1.
				get { return this.ItemIndexInGroup % this.ItemsPerRow; }
			}

			/// <summary>
			/// Gets the zero-based row number for the item in the group.
			/// </summary>
			public int ItemRow
			{
				// With ItemsPerRow 4, item 9 lies in zero-based row 9 / 4 = 2.
				get { return this.ItemIndexInGroup / this.ItemsPerRow; }
			}

			/// <summary>
			/// Gets the number of rows in the group.
			/// </summary>
			public int RowCount
			{
				// Ceiling division: 10 items at 4 per row give (10 + 3) / 4 = 3 rows, the last one
				// partly filled.
				get { return (this.ItemsInGroup + this.ItemsPerRow - 1) / this.ItemsPerRow; }
			}
		}

		/// <summary>
		/// Holds the ListBox's own text search setting from the first load. It stays null until
		/// then, so a later reload keeps that first value rather than the false this panel writes
		/// back.
		/// </summary>
		private bool? isTextSearchEnabled;
		/// <summary>
		/// Stays false until loading settles, so the first scroll to the focused item lands without
		/// animation.
		/// </summary>
		private bool isScrollAnimationEnabled;

		/// <summary>
		/// Runs both offset animations together; their To values are the logical scroll offsets
		/// reported to the ScrollViewer.
		/// </summary>
		private readonly Storyboard scrollStoryboard = new Storyboard();
		private readonly DoubleAnimation horizontalOffsetAnimation = new DoubleAnimation();
		private readonly DoubleAnimation verticalOffsetAnimation = new DoubleAnimation();
		/// <summary>
		/// Turns a Key into its display string for type-ahead search.
		/// </summary>
		private static KeyConverter keyConverter = new KeyConverter();

		private static readonly Duration animationDuration = TimeSpan.FromMilliseconds(300);

		/// <summary>
		/// -1 means no focused item. A change scrolls the item into view and can move keyboard
		/// focus to its container.
		/// </summary>
		public static readonly DependencyProperty FocusedItemIndexProperty =
			DependencyProperty.Register(
				"FocusedItemIndex",
				typeof(int),
				typeof(VirtualizingListBoxPanel),
				new FrameworkPropertyMetadata(-1, FocusedItemIndex_Changed));

		/// <summary>
		/// Toggling this suspends or restores UseScrollAnimation through OnIsZoomingChanged.
		/// </summary>
		public static readonly DependencyProperty IsZoomingProperty =
			DependencyProperty.Register(
				"IsZooming",
				typeof(bool),
				typeof(VirtualizingListBoxPanel),
				new FrameworkPropertyMetadata(
					false,
					(sender, e) => (sender as VirtualizingListBoxPanel).OnIsZoomingChanged()));

		/// <summary>
		/// Read from the ListBox in OnLoaded. When true, which is the default, context menus are
		/// filtered by ItemsOwner_ContextMenuOpening.
		/// </summary>
		public static readonly DependencyProperty RestrictContextMenuToItemsProperty =
			DependencyProperty.RegisterAttached(
				"RestrictContextMenuToItems",
				typeof(bool),
				typeof(VirtualizingListBoxPanel),
				new FrameworkPropertyMetadata(true));

		/// <summary>
		/// Inherited flag that lets an element outside any item still open its context menu, as
		/// long as something is selected.
		/// </summary>
		public static readonly DependencyProperty IsContextMenuAllowedProperty =
			DependencyProperty.RegisterAttached(
				"IsContextMenuAllowed",
				typeof(bool),
				typeof(VirtualizingListBoxPanel),
				new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>
		/// Offset used by layout; mid-animation it lags behind HorizontalOffset, which already
		/// reports the animation's target.
		/// </summary>
		protected double AnimatedHorizontalOffset
		{
			get { return (double)GetValue(AnimatedHorizontalOffsetProperty); }
		}

		/// <summary>
		/// AffectsMeasure makes every animation frame remeasure the panel, so the realized items
		/// follow the moving offset.
		/// </summary>
		public static readonly DependencyProperty AnimatedHorizontalOffsetProperty =
			DependencyProperty.Register(
				"AnimatedHorizontalOffset",
				typeof(double),
				typeof(VirtualizingListBoxPanel),
				new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		protected double AnimatedVerticalOffset
		{
			get { return (double)GetValue(AnimatedVerticalOffsetProperty); }
		}

		public static readonly DependencyProperty AnimatedVerticalOffsetProperty =
			DependencyProperty.Register(
				"AnimatedVerticalOffset",
				typeof(double),
				typeof(VirtualizingListBoxPanel),
				new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>
		/// The ListBox whose items this panel hosts; it is looked up in OnInitialized and again on
		/// every load, and most handlers assume it is set.
		/// </summary>
		protected ListBox ItemsOwner
		{
			get;
			private set;
		}

		/// <summary>
		/// True from each Set*Offset call until the storyboard raises Completed.
		/// </summary>
		protected bool IsScrollStoryboardRunning
		{
			get;
			private set;
		}

		public bool IsScrollAnimationEnabled
		{
			get { return isScrollAnimationEnabled; }
			set { isScrollAnimationEnabled = value; }
		}

		#region IScrollAnimation members

		/// <summary>
		/// Turned off while IsZooming is true.
		/// </summary>
		public bool UseScrollAnimation
		{
			get;
			set;
		}

		#endregion

		#region IScrollInfo members

		/// <summary>
		/// When false, CheckHorizontalOffset forces the offset to 0.
		/// </summary>
		public bool CanHorizontallyScroll
		{
			get;
			set;
		}

		public bool CanVerticallyScroll
		{
			get;
			set;
		}

		/// <summary>
		/// Set by derived classes; together with ViewportHeight it bounds the vertical offset.
		/// </summary>
		public double ExtentHeight
		{
			get;
			protected set;
		}

		public double ExtentWidth
		{
			get;
			protected set;
		}

		/// <summary>
		/// Reports the animation's target rather than the animated value, so the ScrollViewer sees
		/// the final position at once; it is 0 before any scroll.
		/// </summary>
		public double HorizontalOffset
		{
			get { return horizontalOffsetAnimation.To ?? 0d; }
		}

		/// <summary>
		/// One line is one item height taken from the derived ItemSize.
		/// </summary>
		public void LineDown()
		{
			MoveVerticalOffset(ItemSize.Height);
		}

		public void LineLeft()
		{
			MoveHorizontalOffset(-ItemSize.Width);
		}

		public void LineRight()
		{
			MoveHorizontalOffset(ItemSize.Width);
		}

		public void LineUp()
		{
			MoveVerticalOffset(-ItemSize.Height);
		}

		public Rect MakeVisible(Visual visual, Rect rectangle)
		{
			return Rect.Empty;
		}

		/// <summary>
		/// A wheel notch moves MouseWheelLineFactor item heights; with factor 3 and height 40 it
		/// scrolls 120 units.
		/// </summary>
		public void MouseWheelDown()
		{
			MoveVerticalOffset(ItemSize.Height * MouseWheelLineFactor);
		}

		public void MouseWheelLeft()
		{
			MoveHorizontalOffset(-ItemSize.Width * MouseWheelLineFactor);
		}

		public void MouseWheelRight()
		{
			MoveHorizontalOffset(ItemSize.Width * MouseWheelLineFactor);
		}

		public void MouseWheelUp()
		{
			MoveVerticalOffset(-ItemSize.Height * MouseWheelLineFactor);
		}

		/// <summary>
		/// A page is one viewport height.
		/// </summary>
		public void PageDown()
		{
			MoveVerticalOffset(ViewportHeight);
		}

		public void PageLeft()
		{
			MoveHorizontalOffset(-ViewportWidth);
		}

		public void PageRight()
		{
			MoveHorizontalOffset(ViewportWidth);
		}

		public void PageUp()
		{
			MoveVerticalOffset(-ViewportHeight);
		}

		public ScrollViewer ScrollOwner
		{
			get;
			set;
		}

		/// <summary>
		/// Clamps the request, then retargets the horizontal animation. A jump wider than this
		/// panel's ActualWidth, or any move while animation is disabled, gets zero duration and
		/// lands at once. With ActualWidth 500, moving from 0 to 400 animates over 300 ms, but 0 to
		/// 600 jumps. An offset equal to the current target changes nothing and starts no
		/// storyboard.
		/// </summary>
		public void SetHorizontalOffset(double offset)
		{
			offset = CheckHorizontalOffset(offset);
			if (HorizontalOffset != offset)
			{
				double distance = Math.Abs(HorizontalOffset - offset);
				bool smallChange = distance <= ActualWidth;
				if (!smallChange || !isScrollAnimationEnabled || !UseScrollAnimation)
				{
					horizontalOffsetAnimation.Duration = TimeSpan.Zero;
				}
				else
				{
					horizontalOffsetAnimation.Duration = animationDuration;
				}
				horizontalOffsetAnimation.To = offset;
				// SnapshotAndReplace starts from the current animated values, so an interrupted
				// scroll continues from where it is. The vertical animation is rerun too and
				// simply holds its existing target.
				scrollStoryboard.Begin(this, HandoffBehavior.SnapshotAndReplace, true);

				this.IsScrollStoryboardRunning = true;

				// Lets the ScrollViewer reread the offsets so its scroll bars move at once.
				InvalidateScrollInfo();
			}
		}

		public void SetVerticalOffset(double offset)
		{
			offset = CheckVerticalOffset(offset);
			if (VerticalOffset != offset)
			{
				double distance = Math.Abs(VerticalOffset - offset);
				// The vertical threshold is the owning ListBox's height, not the panel's width as
				// in the horizontal case.
				bool smallChange = distance <= ItemsOwner.ActualHeight;
				if (!smallChange || !isScrollAnimationEnabled || !UseScrollAnimation)
				{
					verticalOffsetAnimation.Duration = TimeSpan.Zero;
				}
				else
				{
					verticalOffsetAnimation.Duration = animationDuration;
				}
				verticalOffsetAnimation.To = offset;
				scrollStoryboard.Begin(this, HandoffBehavior.SnapshotAndReplace, true);

				this.IsScrollStoryboardRunning = true;

				InvalidateScrollInfo();
			}
		}

		public double VerticalOffset
		{
			get { return verticalOffsetAnimation.To ?? 0d; }
		}

		public double ViewportHeight
		{
			get;
			protected set;
		}

		public double ViewportWidth
		{
			get;
			protected set;
		}

		#endregion

		/// <summary>
		/// Does nothing until a ScrollViewer has assigned itself as ScrollOwner.
		/// </summary>
		protected void InvalidateScrollInfo()
		{
			if (ScrollOwner != null)
			{
				ScrollOwner.InvalidateScrollInfo();
			}
		}

		/// <summary>
		/// Works from the target offset, so repeated calls during an animation add up: two LineDown
		/// calls with item height 40 aim 80 below the start.
		/// </summary>
		private void MoveVerticalOffset(double delta)
		{
			SetVerticalOffset(VerticalOffset + delta);
		}

		private void MoveHorizontalOffset(double delta)
		{
			SetHorizontalOffset(HorizontalOffset + delta);
		}

		/// <summary>
		/// Clamps to the range 0 to ExtentWidth minus ViewportWidth. With extent 1000 and viewport
		/// 300, a request of 900 gives 700 and -5 gives 0; when the viewport covers the extent,
		/// every request gives 0.
		/// </summary>
		private double CheckHorizontalOffset(double offset)
		{
			if (!CanHorizontallyScroll)
			{
				return 0;
			}

			if (offset < 0D || (ViewportWidth >= ExtentWidth))
			{
				offset = 0D;
			}
			else if ((offset + ViewportWidth) >= ExtentWidth)
			{
				offset = ExtentWidth - ViewportWidth;
			}

			return offset;
		}

		private double CheckVerticalOffset(double offset)
		{
			if (!CanVerticallyScroll)
			{
				return 0;
			}

			if (offset < 0D || (ViewportHeight >= ExtentHeight))
			{
				offset = 0D;
			}
			else if ((offset + ViewportHeight) >= ExtentHeight)
			{
				offset = ExtentHeight - ViewportHeight;
			}

			return offset;
		}

		/// <summary>
		/// Maps an arrow or page key to the index to move to; KeyboardSelection ignores
		/// out-of-range results.
		/// </summary>
		protected abstract int GetTargetIndexForKeyNavigation(Key key);

		protected abstract Size ItemSize
		{
			get;
		}

		protected abstract double MouseWheelLineFactor
		{
			get;
		}

		private void self_Loaded(object sender, RoutedEventArgs e)
		{
			OnLoaded();
		}

		private void self_Unloaded(object sender, RoutedEventArgs e)
		{
			OnUnloaded();
		}

		/// <summary>
		/// Handles mouse selection before the ListBox does. A click outside any item only focuses
		/// the list. A click in a text box focuses the item later, so the box keeps focus first. A
		/// click on a button only focuses the item. Otherwise Shift extends the selection and Ctrl
		/// toggles it in multi-select modes; only those two cases mark the event handled.
		/// </summary>
		private void ItemsOwner_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			DependencyObject originalSource = e.OriginalSource as DependencyObject;
			if (originalSource == null)
			{
				return;
			}

			var itemContainer = originalSource.TryFindSelfOrAncestor<ListBoxItem>();
			if (itemContainer == null)
			{
				if (!ItemsOwner.IsKeyboardFocusWithin)
				{
					ItemsOwner.Focus();
				}
				return;
			}

			var textBox = originalSource.TryFindSelfOrAncestor<TextBoxBase>();
			if (textBox != null)
			{
				// We have to delay setting the focus to the container that fills the whole item in order to let the 
				// text box have focus so that text can be selected, entered, etc.
				if (!itemContainer.IsKeyboardFocusWithin)
				{
					Dispatcher.BeginInvoke(new Action(() => itemContainer.Focus()));
				}
				return;
			}

			if (!itemContainer.IsKeyboardFocusWithin)
			{
				itemContainer.Focus();
			}

			// Buttons inside an item get the click without any selection change.
			var button = originalSource.TryFindSelfOrAncestor<ButtonBase>();
			if (button != null)
			{
				return;
			}

			object item = GetItemFromContainer(itemContainer);
			if (item == null)
			{
				Trace.TraceError("Fatal: The item for the container was not found.");
				return;
			}

			var itemsOwner = ItemsOwner;
			// Shift with the right button pressed falls to the later branches, so a right-click
			// never extends the selection.
			if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0 && e.RightButton != MouseButtonState.Pressed)
			{
				ExtendSelection(item);
			}
			else if (((itemsOwner.SelectionMode != SelectionMode.Single) && ((Keyboard.Modifiers & ModifierKeys.Control) != 0)) &&
				e.RightButton.Equals(MouseButtonState.Released))
			{
				if (itemsOwner.SelectedItems.Contains(item))
				{
					itemsOwner.SelectedItems.Remove(item);
				}
				else
				{
					itemsOwner.SelectedItems.Add(item);
				}
			}
			else if (e.RightButton.Equals(MouseButtonState.Pressed) && itemsOwner.SelectedItems.Contains(item))
			{
				// Returns without handling, so right-clicking an already selected item keeps the
				// current selection.
				Trace.TraceInformation("Right mouse button pressed in a selected item");
				return;
			}
			else
			{
				// A plain click is left to the ListBox's own selection handling.
				return;
			}

			// Marking the event handled stops the ListBox from applying its own selection for the
			// same click.
			e.Handled = true;
		}

		/// <summary>
		/// Takes over navigation keys so every move goes through the panel's index-based selection.
		/// Keys typed into a text box and keys on an empty list are left alone.
		/// </summary>
		private void ItemsOwner_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			DependencyObject originalSource = e.OriginalSource as DependencyObject;
			if (originalSource == null)
			{
				return;
			}

			var textBoxBase = originalSource.TryFindSelfOrAncestor<TextBoxBase>();
			if (textBoxBase != null)
			{
				return;
			}

			ListBox itemsOwner = ItemsOwner;
			if (itemsOwner.Items.Count == 0)
			{
				return;
			}

			switch (e.Key)
			{
				case Key.PageDown:
				case Key.PageUp:
				case Key.Left:
				case Key.Up:
				case Key.Right:
				case Key.Down:
					KeyboardSelection(GetTargetIndexForKeyNavigation(e.Key));
					e.Handled = true;
					break;

				case Key.Home:
					KeyboardSelection(0);
					e.Handled = true;
					break;

				case Key.End:
					// End targets the last index in Items, which follows the view order.
					KeyboardSelection(itemsOwner.Items.Count - 1);
					e.Handled = true;
					break;
			}

			// Queued at ApplicationIdle so it runs after the selection and scroll work; it returns
			// focus to the list only if focus has left it.
			if (e.Handled)
			{
				Dispatcher.BeginInvoke(
					DispatcherPriority.ApplicationIdle, new Action(() =>
					{
						if (!ItemsOwner.IsKeyboardFocusWithin)
						{
							ItemsOwner.Focus();
						}
					}));
			}
		}

		/// <summary>
		/// The menu opens only when something is selected and the source is inside an item or has
		/// IsContextMenuAllowed. With no selection, it is always suppressed.
		/// </summary>
		private void ItemsOwner_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			// The menu source may be a visual or a content element, such as inline text.
			var targetElement = (DependencyObject)e.OriginalSource;

			if (ItemsOwner.SelectedIndex != -1)
			{
				if (targetElement.TryFindSelfOrAncestor<ListBoxItem>() != null)
				{
					return;
				}

				if (GetIsContextMenuAllowed(targetElement))
				{
					return;
				}
			}

			e.Handled = true;
		}

		/// <summary>
		/// Each animation targets a property by path, and the storyboard is begun on this panel, so
		/// they drive this panel's animated offsets. HoldEnd keeps the final value after the
		/// storyboard ends, which keeps the panel scrolled.
		/// </summary>
		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			ItemsOwner = (ListBox)ItemsControl.GetItemsOwner(this);

			horizontalOffsetAnimation.Duration = animationDuration;
			horizontalOffsetAnimation.FillBehavior = FillBehavior.HoldEnd;
			Storyboard.SetTargetProperty(horizontalOffsetAnimation, new PropertyPath(AnimatedHorizontalOffsetProperty));

			verticalOffsetAnimation.Duration = animationDuration;
			verticalOffsetAnimation.FillBehavior = FillBehavior.HoldEnd;
			Storyboard.SetTargetProperty(verticalOffsetAnimation, new PropertyPath(AnimatedVerticalOffsetProperty));

			scrollStoryboard.Children.Add(horizontalOffsetAnimation);
			scrollStoryboard.Children.Add(verticalOffsetAnimation);
			scrollStoryboard.Completed += scrollStoryboard_Completed;
		}

		/// <summary>
		/// Runs on every load. The Completed handler is removed before it is added, so it is never
		/// attached twice; the ListBox handlers are paired with removals in OnUnloaded.
		/// </summary>
		protected virtual void OnLoaded()
		{
			ItemsOwner = (ListBox)ItemsControl.GetItemsOwner(this);

			if (!isTextSearchEnabled.HasValue)
			{
				isTextSearchEnabled = ItemsOwner.IsTextSearchEnabled;
			}
			// Built-in text search is turned off so only this panel's timer-based search reacts to
			// typed keys.
			ItemsOwner.IsTextSearchEnabled = false;

			scrollStoryboard.Completed -= scrollStoryboard_Completed;
			scrollStoryboard.Completed += scrollStoryboard_Completed;
			ItemsOwner.GotKeyboardFocus += ItemsOwner_GotKeyboardFocus;
			ItemsOwner.PreviewMouseDown += ItemsOwner_PreviewMouseDown;
			ItemsOwner.PreviewKeyDown += ItemsOwner_PreviewKeyDown;
			ItemsOwner.KeyDown += ItemsOwner_KeyDown;
			ItemsOwner.SelectionChanged += ItemsOwner_SelectionChanged;
			ItemsOwner.IsKeyboardFocusWithinChanged += ItemsOwner_IsKeyboardFocusWithinChanged;

			if (GetRestrictContextMenuToItems(ItemsOwner))
			{
				ItemsOwner.ContextMenuOpening += ItemsOwner_ContextMenuOpening;
			}

			// Reconciles focus with selection: a stored focused index selects its item when
			// nothing is selected; otherwise the focused index follows the selection, including
			// -1.
			if (FocusedItemIndex >= 0 && ItemsOwner.SelectedIndex == -1)
			{
				ItemsOwner.SelectedIndex = FocusedItemIndex;
			}
			else
			{
				if (FocusedItemIndex != ItemsOwner.SelectedIndex)
				{
					FocusedItemIndex = ItemsOwner.SelectedIndex;
				}
			}

			if (FocusedItemIndex >= 0)
			{
				BringIndexToTopView(FocusedItemIndex);
			}

			Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
			{
				// Only invoke Items.Focus() the first time when the keyboard focus is not valid.
				// Otherwise return the keyboard focus back to the host window.
				if (!FocusHelper.IsKeyboardFocusValid)
				{
					ItemsOwner.Focus();
				}

				// Enabled only now, so offset changes made while loading jump straight to their
				// target.
				isScrollAnimationEnabled = true;
			}));

			// Records once whether the vertical bar was Auto; SetScrollBarVisibility later
			// overwrites the setting and acts only when this is true.
			if (ScrollOwner != null && !isVerticalScrollBarVisibilityAuto.HasValue)
			{
				isVerticalScrollBarVisibilityAuto = ScrollOwner.VerticalScrollBarVisibility == ScrollBarVisibility.Auto;
			}
		}

		/// <summary>
		/// Detaches every handler OnLoaded attaches, including the context menu handler even when
		/// it was never added, since removing an absent handler does nothing. It then discards the
		/// generated containers and the panel's children, so the next load starts empty.
		/// </summary>
		protected virtual void OnUnloaded()
		{
			scrollStoryboard.Completed -= scrollStoryboard_Completed;

			ItemsOwner.GotKeyboardFocus -= ItemsOwner_GotKeyboardFocus;
			ItemsOwner.PreviewMouseDown -= ItemsOwner_PreviewMouseDown;
			ItemsOwner.PreviewKeyDown -= ItemsOwner_PreviewKeyDown;
			ItemsOwner.KeyDown -= ItemsOwner_KeyDown;
			ItemsOwner.SelectionChanged -= ItemsOwner_SelectionChanged;
			ItemsOwner.IsKeyboardFocusWithinChanged -= ItemsOwner_IsKeyboardFocusWithinChanged;
			ItemsOwner.ContextMenuOpening -= ItemsOwner_ContextMenuOpening;

			var generator = ItemContainerGenerator;
			if (generator != null)
			{
				generator.RemoveAll();
			}
			else
			{
				Trace.TraceWarning("null ItemContainerGenerator when unloading VirtualizingListBoxPanel");
			}
			RemoveInternalChildRange(0, InternalChildren.Count);
		}

		#region Dependency properties

		/// <summary>
		/// Throws on a null target, like the other three accessors below.
		/// </summary>
		public static bool GetRestrictContextMenuToItems(DependencyObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			return (bool)obj.GetValue(RestrictContextMenuToItemsProperty);
		}

		public static void SetRestrictContextMenuToItems(DependencyObject obj, bool value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			obj.SetValue(RestrictContextMenuToItemsProperty, value);
		}

		public static bool GetIsContextMenuAllowed(DependencyObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			return (bool)obj.GetValue(IsContextMenuAllowedProperty);
		}

		public static void SetIsContextMenuAllowed(DependencyObject obj, bool value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			obj.SetValue(IsContextMenuAllowedProperty, value);
		}

		public int FocusedItemIndex
		{
			get { return (int)GetValue(FocusedItemIndexProperty); }
			set { SetValue(FocusedItemIndexProperty, value); }
		}

		public bool IsZooming
		{
			get { return (bool)GetValue(IsZoomingProperty); }
			set { SetValue(IsZoomingProperty, value); }
		}

		/// <summary>
		/// Scrolls to the far end of both axes first, then brings the index into view, so the item
		/// is reached from beyond it rather than from the current position.
		/// </summary>
		private void BringIndexToTopView(int index)
		{
			SetVerticalOffset(double.MaxValue);
			SetHorizontalOffset(double.MaxValue);
			BringIndexIntoView(index);
		}

		/// <summary>
		/// No selection clears the focused index. A single selection makes its view index the
		/// focused one and scrolls to it.
		/// </summary>
		private void ItemsOwner_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (ItemsOwner.SelectedItems.Count == 0)
			{
				FocusedItemIndex = -1;
			}
			else if (ItemsOwner.SelectedItems.Count == 1)
			{
				// The index is looked up in Items, so it follows the view order. When several
				// items are selected, the focused index is left as it is.
				FocusedItemIndex = ItemsOwner.Items.IndexOf(ItemsOwner.SelectedItem);
				BringIndexIntoView(FocusedItemIndex);
			}
		}

		/// <summary>
		/// Every modifier case falls through to the Control case, so FocusedItemIndex always
		/// follows the move. No modifier selects only the target, Shift extends from the selected
		/// item, Ctrl+Shift adds the target in multi-select modes, and Ctrl alone moves focus
		/// without changing the selection. Other combinations, such as Alt, do nothing.
		/// </summary>
		private void KeyboardSelection(int targetIndex)
		{
			var itemsOwner = ItemsOwner;

			if (targetIndex < 0 || targetIndex >= itemsOwner.Items.Count)
			{
				return;
			}

			object item = itemsOwner.Items[targetIndex];

			switch (Keyboard.Modifiers)
			{
				case ModifierKeys.None:
					itemsOwner.SetSelectedItemRange(targetIndex, targetIndex);
					goto case ModifierKeys.Control;

				case ModifierKeys.Shift:
					ExtendSelection(item);
					goto case ModifierKeys.Control;

				case ModifierKeys.Control | ModifierKeys.Shift:
					if (itemsOwner.SelectionMode != SelectionMode.Single)
					{
						itemsOwner.SelectedItems.Add(item);
					}
					goto case ModifierKeys.Control;

				case ModifierKeys.Control:
					FocusedItemIndex = targetIndex;
					break;
			}
		}

		/// <summary>
		/// The anchor is SelectedItem, the first selected item. With nothing selected, or a null
		/// item, the item simply becomes SelectedItem.
		/// </summary>
		protected void ExtendSelection(object item)
		{
			if (ItemsOwner.SelectedItem != null && item != null)
			{
				SetSelectionRange(ItemsOwner.SelectedItem, item);
			}
			else
			{
				ItemsOwner.SelectedItem = item;
			}
		}

		/// <summary>
		/// Orders the two view indexes so the range call gets low then high: items at 7 and 3
		/// select 3 through 7.
		/// </summary>
		protected void SetSelectionRange(object startItem, object endItem)
		{
			var itemsOwner = ItemsOwner;
			int startIndex = itemsOwner.Items.IndexOf(startItem);
			int endIndex = itemsOwner.Items.IndexOf(endItem);

			if (startIndex > endIndex)
			{
				itemsOwner.SetSelectedItemRange(endIndex, startIndex);
			}
			else
			{
				itemsOwner.SetSelectedItemRange(startIndex, endIndex);
			}
		}

		/// <summary>
		/// Casts to the concrete ItemContainerGenerator to use its item and container lookups.
		/// </summary>
		protected object GetItemFromContainer(ListBoxItem itemContainer)
		{
			return ((ItemContainerGenerator)ItemContainerGenerator).ItemFromContainer(itemContainer);
		}

		protected ListBoxItem GetContainerFromItem(object item)
		{
			return ((ItemContainerGenerator)ItemContainerGenerator).ContainerFromItem(item) as ListBoxItem;
		}

		/// <summary>
		/// Returns null for an out-of-range index and for an item that has no container.
		/// </summary>
		protected ListBoxItem GetContainerFromIndex(int itemIndex)
		{
			if (itemIndex < 0 || itemIndex >= ItemsOwner.Items.Count)
			{
				return null;
			}

			object item = ItemsOwner.Items[itemIndex];
			return GetContainerFromItem(item);
		}

		/// <summary>
		/// Takes the container's DataContext as its item and finds it in Items; when equal items
		/// repeat, the first match wins.
		/// </summary>
		protected int GetIndexFromContainer(ListBoxItem itemContainer)
		{
			if (itemContainer == null)
			{
				throw new ArgumentNullException("itemContainer");
			}

			return ItemsOwner.Items.IndexOf(itemContainer.DataContext);
		}

		/// <summary>
		/// Marks focus events that reach the panel handled; the base method runs before the null
		/// check.
		/// </summary>
		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnGotKeyboardFocus(e);

			if (e == null)
			{
				throw new ArgumentNullException("e");
			}

			e.Handled = true;
		}

		private void ItemsOwner_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue.Equals(true))
			{
				// New keyboard focus within.
				if (!ItemsOwner.IsKeyboardFocused)
				{
					// New keyboard focus placed on a subelement of ItemsOwner, rather than ItemsOwner itself. Do sanity check.
					var newFocusedListBoxItem = Keyboard.FocusedElement as ListBoxItem;
					if (newFocusedListBoxItem != null && GetIndexFromContainer(newFocusedListBoxItem) != FocusedItemIndex)
					{
						// The new keyboard focus placed on a subelemnt other than the element picked by this class
						// (in TryMoveFocusToItemContainer), for example clicking on the row header. Force the focus back.
						ItemsOwner.Focus();
					}
				}
			}
			else
			{
				// Keyboard focus will of of ItemsOwner, we will try to bring it back in the following cases:
				//   1. Keyboard focus was previously on ItemsOwner.
				//   2. Keyboard focus was previously on a subelemnt of ItemsOwner.
				//   3. The subelement under ItemsOwner that has keyboard focus has unloaded.
				if (!FocusHelper.IsKeyboardFocusValid)
				{
					// Application.Current is null when no WPF Application exists, and then focus
					// is left alone.
					Application app = Application.Current;
					if (app != null)
					{
						// Only set focus back to ItemsOwner if the application host window is the foreground window.
						// Otherwise the ItemsOwner will stealth keyboard focus away from other foreground windows.
						Window mainWindow = app.MainWindow;
						if (mainWindow != null && mainWindow.IsActive)
						{
							ItemsOwner.Focus();
						}
					}
				}
			}
		}

		private static void FocusedItemIndex_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			((VirtualizingListBoxPanel)sender).FocusedItemIndex_Changed((int)e.NewValue);
		}

		/// <summary>
		/// Changes made before ItemsOwner is known are ignored. Focus moves to the item only while
		/// the list already has focus or no element validly holds it, so setting the index does not
		/// take focus from elsewhere.
		/// </summary>
		private void FocusedItemIndex_Changed(int newValue)
		{
			ListBox itemsOwner = ItemsOwner;
			if (itemsOwner != null)
			{
				BringIndexIntoView(newValue);

				if (itemsOwner.IsKeyboardFocusWithin || !FocusHelper.IsKeyboardFocusValid)
				{
					TryMoveFocusToItemContainer();
				}
			}
		}

		#endregion

		/// <summary>
		/// Saves UseScrollAnimation when zooming starts and restores it afterwards, so scrolls
		/// during a zoom jump without animation.
		/// </summary>
		protected virtual void OnIsZoomingChanged()
		{
			if (IsZooming)
			{
				oldUseScrollAnimation = UseScrollAnimation;
				UseScrollAnimation = false;
			}
			else
			{
				UseScrollAnimation = oldUseScrollAnimation;
			}
		}

		/// <summary>
		/// Focuses only a loaded container; if the item has none, focus stays where it is.
		/// </summary>
		private void TryMoveFocusToItemContainer()
		{
			ListBoxItem container = GetContainerFromIndex(FocusedItemIndex);
			if (container != null && container.IsLoaded)
			{
				container.Focus();
			}
		}

		private void ItemsOwner_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (ItemsOwner == null)
			{
				// This event can fired before OnLoaded.
				return;
			}

			if (ItemsOwner.IsKeyboardFocused || e.NewFocus == ItemsOwner)
			{
				// When the ItemsOwner itself recieves keyboard focus, try bring focus back to the current item container.
				TryMoveFocusToItemContainer();
			}
			else
			{
				// When ItemsOwner receives keyboard focus, a child element closest to (x, y) will receive keyboard focus. 
				// If the keyboard focus locates on the non-visual children of the ItemsOwner, e.g. the GroupStyle padding, 
				// we should change this to reflect the new FocusedItemIndex, otherwise the next call to TryMoveFocusToItemContainer
				// will bring the focus back.
				var element = e.NewFocus as DependencyObject;
				if (element != null)
				{
					var listBoxItem = element.TryFindSelfOrAncestor<ListBoxItem>();
					if (listBoxItem != null)
					{
						FocusedItemIndex = GetIndexFromContainer(listBoxItem);
					}
				}
			}
		}

		/// <summary>
		/// Collects typed characters for type-ahead search when no modifier is held, skipping keys
		/// typed into text boxes. Each accepted key is appended and the timer started, so keys
		/// typed in quick succession form one search string.
		/// </summary>
		private void ItemsOwner_KeyDown(object sender, KeyEventArgs e)
		{
			DependencyObject originalSource = e.OriginalSource as DependencyObject;
			if (originalSource == null)
			{
				return;
			}

			var textBoxBase = originalSource.TryFindSelfOrAncestor<TextBoxBase>();
			if (textBoxBase != null)
			{
				return;
			}

			if (isTextSearchEnabled.Value && (Keyboard.Modifiers == ModifierKeys.None))
			{
				string keyString = KeyToString(e.Key);
				if (!String.IsNullOrEmpty(keyString))
				{
					searchString += keyString;
					startSearchTimer.Start();
					e.Handled = true;
				}
			}
		}

		private readonly DispatcherTimer startSearchTimer;
		/// <summary>
		/// Keys typed since the last search. It starts null, which string concatenation treats as
		/// empty.
		/// </summary>
		private string searchString;

		/// <summary>
		/// One-shot: stops the timer, searches for the buffered text, clears it, then queues a
		/// focus restore on the list.
		/// </summary>
		private void StartSearchTimer_Tick(object source, EventArgs e)
		{
			startSearchTimer.Stop();

			if (!String.IsNullOrEmpty(searchString))
			{
				InternalTextSearch(searchString);
				searchString = string.Empty;

				Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
				{
					if (!ItemsOwner.IsKeyboardFocusWithin)
					{
						ItemsOwner.Focus();
					}
				}));
			}
		}

		/// <summary>
		/// Scans cyclically from the item after the selection, so repeating a key steps through the
		/// matches. With 5 items and index 3 selected, the order is 4, 0, 1, 2, 3; with nothing
		/// selected, the scan starts at 0. A match is a case-insensitive prefix in the current
		/// culture, and an empty list runs no iteration.
		/// </summary>
		private void InternalTextSearch(string keyString)
		{
			var itemsOwner = ItemsOwner;
			string textPath = TextSearch.GetTextPath(itemsOwner);
			int selectedIndex = itemsOwner.SelectedIndex;
			int count = itemsOwner.Items.Count;
			for (int i = 0; i < count; i++)
			{
				int itemIndex = (selectedIndex + 1 + i) % count;
				object item = itemsOwner.Items[itemIndex];
				string text = GetItemText(item, textPath);
				if (!String.IsNullOrEmpty(text) && text.StartsWith(keyString, StringComparison.CurrentCultureIgnoreCase))
				{
					itemsOwner.SelectedItem = item;
					Dispatcher.BeginInvoke(new Action(() => BringIndexIntoView(itemIndex)));
					break;
				}
			}
		}

		/// <summary>
		/// Reads the text path from the ListBox's TextSearch.TextPath.
		/// </summary>
		private string GetItemText(object item)
		{
			return GetItemText(item, TextSearch.GetTextPath(ItemsOwner));
		}

		/// <summary>
		/// Without a text path the item's ToString is used. Otherwise the path is evaluated against
		/// the item by a PropertyBinding that is disposed right after reading.
		/// </summary>
		private static string GetItemText(object item, string textPath)
		{
			string text;

			if (String.IsNullOrEmpty(textPath))
			{
				text = item.ToString();
			}
			else
			{
				using (var binding = new PropertyBinding<string>(item, textPath))
				{
					text = binding.Value;
				}
			}

			return text;
		}

		private static string KeyToString(Key key)
		{
			// Convert the numeric pad Key s, which map to Strings such as "NumPad0" or "NumPad1", to a single 
			// numeric value like "0" or "1".
			switch (key)
			{
				case Key.NumPad0: return "0";
				case Key.NumPad1: return "1";
				case Key.NumPad2: return "2";
				case Key.NumPad3: return "3";
				case Key.NumPad4: return "4";
				case Key.NumPad5: return "5";
				case Key.NumPad6: return "6";
				case Key.NumPad7: return "7";
				case Key.NumPad8: return "8";
				case Key.NumPad9: return "9";
			}

			// We're only interested in single character key presses. If it isn't one, ignore the key press.
			string keyString = keyConverter.ConvertToString(key);
			// Named keys whose converter string is longer than one character yield null and are
			// not added to the search.
			if (keyString.Length != 1)
			{
				return null;
			}

			return keyString;
		}

		/// <summary>
		/// Walks the groups, subtracting each group's count until the index falls inside one. With
		/// groups of 5 and 8 items, index 7 is not below 5, so it becomes 2 in group 1, whose first
		/// item is 5. An index past the last group throws, and the view is expected to be grouped.
		/// </summary>
		protected ItemGroupInfo GetItemGroupInfo(int itemIndex, int itemsPerRow)
		{
			int groupIndex = 0;
			int targetIndexInGroup = itemIndex;
			foreach (CollectionViewGroup group in ItemsOwner.Items.Groups)
			{
				if (targetIndexInGroup < group.ItemCount)
				{
					return new ItemGroupInfo
					{
						ItemIndex = itemIndex,
						GroupIndex = groupIndex,
						ItemIndexInGroup = targetIndexInGroup,
						FirstItemIndexInGroup = itemIndex - targetIndexInGroup,
						ItemsInGroup = group.ItemCount,
						ItemsPerRow = itemsPerRow
					};
				}

				++groupIndex;
				targetIndexInGroup -= group.ItemCount;
			}

			throw new ArgumentException("Index is out of range", "itemIndex");
		}

		/// <summary>
		/// Queued on the dispatcher rather than applied during the caller's pass. It acts only when
		/// the bar was Auto at load: it shows the bar when there is no horizontal scrolling and
		/// ExtentHeight exceeds the given height, and hides it otherwise.
		/// </summary>
		protected void SetScrollBarVisibility(double availableHeight)
		{
			Dispatcher.BeginInvoke(
				new Action(() =>
				{
					// Reset ScrollBar.VerticalScrollBarVisibility if it is previously set to Hidden or Visible caused by
					// the CanHorizontallyScroll value or when the ExtentHeight is smaller than the availableHeight.
					if (ScrollOwner != null && isVerticalScrollBarVisibilityAuto.HasValue && isVerticalScrollBarVisibilityAuto.Value)
					{
						if (!CanHorizontallyScroll && ExtentHeight > availableHeight)
						{
							ScrollOwner.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
						}
						else
						{
							ScrollOwner.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
						}
					}
				}));
		}

		/// <summary>
		/// Null until first read in OnLoaded with a ScrollOwner present.
		/// </summary>
		private bool? isVerticalScrollBarVisibilityAuto;

		#region Animated scrolling support

		/// <summary>
		/// UseScrollAnimation as it was when zooming began.
		/// </summary>
		private bool oldUseScrollAnimation;

		private void scrollStoryboard_Completed(object sender, EventArgs e)
		{
			this.IsScrollStoryboardRunning = false;

			OnStoryboardCompleted();
		}

		/// <summary>
		/// Refreshes the ScrollViewer once the final offset is reached. If the list still holds
		/// focus, focus is put back on the focused item's container.
		/// </summary>
		protected virtual void OnStoryboardCompleted()
		{
			InvalidateScrollInfo();

			// When the user interrupts a ScrollAnimation with a new one, e.g. flick the 
			// mouse wheel continuously, the ItemsOwner will lose keyboard focus.
			Dispatcher.BeginInvoke(new Action(() =>
			{
				if (ItemsOwner.IsKeyboardFocusWithin)
				{
					TryMoveFocusToItemContainer();
				}
			}));
		}
		#endregion
	}
}
