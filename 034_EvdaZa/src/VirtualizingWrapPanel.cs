/*
 * A virtualizing WPF panel that lays items out in fixed-size cells, filling rows when it scrolls
 * vertically and columns when it scrolls horizontally. MeasureOverride derives extent and viewport
 * from the item size and count, turns the animated offsets into a range of item indices, recycles
 * containers outside that range and generates containers inside it. _realizedChildren keeps
 * containers in generator order, while InternalChildren holds the visuals; recycled containers
 * stay in the visual tree until DisconnectRecycledContainers removes them. Size changes queue one
 * deferred remeasure that, while zooming, scrolls a remembered item back into view. Rubber-band
 * selection recomputes every item's cell to add or remove items in the owning ListBox's
 * SelectedItems.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using EvdaZa.Extensions;
using System.Windows.Threading;

namespace EvdaZa
{
    /// <summary>
    /// Represents a virtualized version WrapPanel.  It will only make containers for the items in the view port.
    /// </summary>
    public sealed class VirtualizingWrapPanel : VirtualizingSelectionRectPanel
    {
        /// <summary>
        /// Fallback cell size used until ItemWidth and ItemHeight are set; both values are above
        /// the minimum of 5 that IsValidLength enforces.
        /// </summary>
        private const double DefaultItemWidth = 70;
        private const double DefaultItemHeight = 70;

        //Specifies the width of all items
        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register(
            "ItemWidth",
            typeof(double),
            typeof(VirtualizingWrapPanel),
            new FrameworkPropertyMetadata(DefaultItemWidth,
                                          (sender, e) => { (sender as VirtualizingWrapPanel).BeginInvalidateMeasure(); }),
            IsValidLength);
        /// <summary>
        /// As with ItemWidth, a change only schedules a remeasure through BeginInvalidateMeasure,
        /// so width and height set in the same dispatcher turn lead to a single queued callback;
        /// values failing IsValidLength are rejected by the property system.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register(
            "ItemHeight",
            typeof(double),
            typeof(VirtualizingWrapPanel),
            new FrameworkPropertyMetadata(DefaultItemHeight,
                                          (sender, e) => { (sender as VirtualizingWrapPanel).BeginInvalidateMeasure(); }),
            IsValidLength);
        /// <summary>
        /// TopItem and BottomItem are written by OnPropertyChanged as the animated vertical offset
        /// moves: the data item at the start of the top visible row and at the start of the row at
        /// the bottom edge.
        /// </summary>
        public static readonly DependencyProperty TopItemProperty = DependencyProperty.Register("TopItem",
            typeof(object), typeof(VirtualizingWrapPanel));
        public static readonly DependencyProperty BottomItemProperty = DependencyProperty.Register("BottomItem",
            typeof(object), typeof(VirtualizingWrapPanel));
        /// <summary>
        /// True from the moment BeginInvalidateMeasure queues its callback until the next
        /// MeasureOverride clears it, so repeated size changes queue the callback only once.
        /// </summary>
        private bool measurePlaned;
        /// <summary>
        /// Item index to keep in view while zooming, or -1 when not zooming; set in
        /// OnIsZoomingChanged and read by the deferred callback.
        /// </summary>
        private int zoomingItemIndex = -1;
        /// <summary>
        /// Containers in generator order, null until EnsureRealizedChildren first builds it;
        /// between RecycleItems and DisconnectRecycledContainers it holds fewer entries than
        /// InternalChildren, because recycled visuals remain in the tree until the gap scan removes
        /// them.
        /// </summary>
        private List<UIElement> _realizedChildren;
        /// <summary>
        /// The last size given to MeasureOverride, kept so the deferred zoom callback can recompute
        /// extent and viewport outside a layout pass.
        /// </summary>
        private Size AvailableSize { get; set; }

        /// <summary>
        /// LengthConverter lets XAML give the length as a string with units such as px, in, cm or
        /// pt.
        /// </summary>
        [TypeConverter(typeof(LengthConverter))]
        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        [TypeConverter(typeof(LengthConverter))]
        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        public object TopItem
        {
            get { return GetValue(TopItemProperty); }
            set { SetValue(TopItemProperty, value); }
        }

        public object BottomItem
        {
            get { return GetValue(BottomItemProperty); }
            set { SetValue(BottomItemProperty, value); }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Reacts only to changes of the animated vertical offset, and only when the owner has
            // items.
            if (e.Property == AnimatedVerticalOffsetProperty && !ItemsOwner.Items.IsNullOrEmpty())
            {
                // The int cast truncates the row. Example: ItemHeight 70, offset 150, ExtentWidth
                // 300 with ItemWidth 70 gives row 2 and 4 items per row, so the top item is index
                // 8.
                int topItemIndex = (int)(AnimatedVerticalOffset / ItemHeight) * CalculateItemsPerRow(ExtentWidth);
                if (topItemIndex < ItemsOwner.Items.Count && topItemIndex >= 0)
                    TopItem = ItemsOwner.Items.GetItemAt(topItemIndex);
                // Example continued with ViewportHeight 400: (150 + 400) / 70 = 7.86, truncated to
                // row 7, times 4 gives index 28; an index past the end is clamped to the last
                // item.
                int bottomItemIndex = (int)((AnimatedVerticalOffset + ViewportHeight) / ItemHeight) * CalculateItemsPerRow(ExtentWidth);
                if (bottomItemIndex >= ItemsOwner.Items.Count)
                    bottomItemIndex = ItemsOwner.Items.Count - 1;
                BottomItem = ItemsOwner.Items.GetItemAt(bottomItemIndex);
            }
        }

        /// <summary>
        /// The base call runs first; then a non-negative index is scrolled into view along the axis
        /// the panel can scroll on.
        /// </summary>
        protected override void BringIndexIntoView(int index)
        {
            base.BringIndexIntoView(index);
            if (index < 0)
                return;
            if (CanHorizontallyScroll)
                HorizontalBringIndexIntoView(index);
            else
                VerticalBringIndexIntoView(index);
        }

        /// <summary>
        /// Scrolls only as far as needed: a column left of the first fully visible one is aligned
        /// to the viewport's left edge, a column at or past the last fully visible one is aligned
        /// to the right edge, and any other column leaves the offset alone.
        /// </summary>
        private void HorizontalBringIndexIntoView(int index)
        {
            int itemsInOneColumn = CalculateItemsPerColumn(ExtentHeight);
            int targetColumn = index / itemsInOneColumn;
            // Example: ItemWidth 70, HorizontalOffset 100, ViewportWidth 300 give firstOffset
            // ceil(1.43) = 2 and lastOffset ceil(330 / 70) = 5; column 1 scrolls to 70, column 5
            // scrolls to 6 * 70 - 300 = 120, columns 2 to 4 stay put.
            int firstOffset = (int)Math.Ceiling(HorizontalOffset / ItemWidth);
            int lastOffset = (int)Math.Ceiling((ViewportWidth + HorizontalOffset - ItemWidth) / ItemWidth);
            if (targetColumn < firstOffset)
            {
                SetHorizontalOffset(targetColumn * ItemWidth);
            }
            else if (targetColumn >= lastOffset)
            {
                SetHorizontalOffset(((targetColumn + 1) * ItemWidth - ViewportWidth));
            }
        }

        /// <summary>
        /// Row counterpart of HorizontalBringIndexIntoView with the same first and last fully
        /// visible test, using ExtentWidth to find how many items share a row.
        /// </summary>
        private void VerticalBringIndexIntoView(int index)
        {
            int itemsInOneRow = CalculateItemsPerRow(ExtentWidth);
            int targetRow = index / itemsInOneRow;
            int firstOffset = (int)Math.Ceiling(VerticalOffset / ItemHeight);
            int lastOffset = (int)Math.Ceiling((ViewportHeight + VerticalOffset - ItemHeight) / ItemHeight);
            if (targetRow < firstOffset)
            {
                SetVerticalOffset(targetRow * ItemHeight);
            }
            else if (targetRow >= lastOffset)
            {
                SetVerticalOffset(((targetRow + 1) * ItemHeight - ViewportHeight));
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Clearing the flag lets a later size change queue a fresh deferred callback, since
            // this pass already does the layout that callback would have requested.
            measurePlaned = false;
            int itemCount = ItemsOwner.Items.Count;
            // The extent depends only on the item count, the item size and the constrained side of
            // availableSize, and is returned as the desired size.
            Size newExtent = CalculateExtent(availableSize, itemCount);
            
            double newViewportWidth = Math.Min(newExtent.Width, availableSize.Width);
            double newViewportHeight = Math.Min(newExtent.Height, availableSize.Height);
            // The scroll owner is notified only when extent or viewport values really change.
            if (newExtent.Width != ExtentWidth || newExtent.Height != ExtentHeight)
            {
                ExtentWidth = newExtent.Width;
                ExtentHeight = newExtent.Height;
                InvalidateScrollInfo();
            }
            
            if (newViewportWidth != ViewportWidth || newViewportHeight != ViewportHeight)
            {
                ViewportWidth = newViewportWidth;
                ViewportHeight = newViewportHeight;
                InvalidateScrollInfo();
            }
            // Passes the current offsets through the setters again once extent and viewport hold
            // their new values.
            SetVerticalOffset(VerticalOffset);
            SetHorizontalOffset(HorizontalOffset);

            int firstVisibleItemIndex, lastVisibleItemIndex;
            if (CanVerticallyScroll)
            {
                // Uses the animated offsets so containers exist for every row crossed during a
                // scroll animation. Example: offset 150, viewport 400, ItemHeight 70, 4 per row
                // give rows 2 to 8 and items 8 to 35, one row more than the last partly visible
                // one.
                int firstVisibleRow = Math.Max(0, (int)Math.Floor(AnimatedVerticalOffset / ItemHeight));
                int lastVisibleRow = (int)Math.Ceiling((ViewportHeight + AnimatedVerticalOffset) / ItemHeight);
                int itemsPerRow = CalculateItemsPerRow(ExtentWidth);
                firstVisibleItemIndex = firstVisibleRow * itemsPerRow;
                lastVisibleItemIndex = Math.Max(0, (lastVisibleRow + 1) * itemsPerRow - 1);
            }
            else
            {
                // Column-major counterpart: the visible columns times the items per column give
                // the index range.
                int firstVisibleColumn = Math.Max(0, (int)Math.Floor(AnimatedHorizontalOffset / ItemWidth));
                int lastVisibleColumn = (int)Math.Ceiling((ViewportWidth + AnimatedHorizontalOffset) / ItemWidth);
                int itemsPerColumn = CalculateItemsPerColumn(ExtentHeight);
                firstVisibleItemIndex = firstVisibleColumn * itemsPerColumn;
                lastVisibleItemIndex = Math.Max(0, (lastVisibleColumn + 1) * itemsPerColumn - 1);
            }
            
            // The realized list must exist before RecycleItems reads it; recycling before
            // generating frees containers that the generator can hand out again for newly visible
            // items.
            EnsureRealizedChildren();
            RecycleItems(firstVisibleItemIndex, lastVisibleItemIndex);
            GenerateVisuals(firstVisibleItemIndex, lastVisibleItemIndex);
            SetScrollBarVisibility(availableSize.Height);
            // Stored for the deferred zoom callback in BeginInvalidateMeasure.
            AvailableSize = availableSize;
            return newExtent;
        }

        private void BeginInvalidateMeasure()
        {
            if (!measurePlaned)
            {
                measurePlaned = true;
                var updateLayout = new Action(() =>
                {
                    // While zooming, the callback updates extent and viewport for the new item
                    // size itself, then puts the remembered item at the top or left edge; a
                    // remeasure is requested explicitly only when that scroll left both offsets
                    // unchanged.
                    if (zoomingItemIndex >= 0)
                    {
                        Size newExtent = CalculateExtent(AvailableSize, ItemsOwner.Items.Count);
                        if (newExtent.Width != ExtentWidth || newExtent.Height != ExtentHeight)
                        {
                            ExtentWidth = newExtent.Width;
                            ExtentHeight = newExtent.Height;
                            InvalidateScrollInfo();
                        }

                        double newViewportWidth = Math.Min(newExtent.Width, AvailableSize.Width); ;
                        double newViewportHeight = Math.Min(newExtent.Height, AvailableSize.Height);
                        if (newViewportWidth != ViewportWidth || newViewportHeight != ViewportHeight)
                        {
                            ViewportWidth = newViewportWidth;
                            ViewportHeight = newViewportHeight;
                            InvalidateScrollInfo();
                        }

                        double oldVerticalOffset = VerticalOffset;
                        double oldHorizontalOffset = HorizontalOffset;
                        ScrollZoomingItemToView(zoomingItemIndex);
                        if (oldVerticalOffset == VerticalOffset &&
                            oldHorizontalOffset == HorizontalOffset)
                        {
                            InvalidateMeasure();
                        }
                    }
                    else
                    {
                        InvalidateMeasure();
                    }
                });
                // Queued at Input priority, so the work runs after the current property change has
                // returned.
                Dispatcher.BeginInvoke(updateLayout, DispatcherPriority.Input);
            }
        }

        /// <summary>
        /// Chooses the item to anchor a zoom: the first selected item among those visible at the
        /// current offsets, or the first visible item when none is selected; -1 when there is no
        /// owner or no item.
        /// </summary>
        private int GetZoomItemIndex(Size itemSize)
        {
            var itemsHost = ItemsOwner;
            if (itemsHost == null)
                return -1;
            var items = itemsHost.Items;
            if (items == null)
                return -1;
            int itemCount = itemsHost.Items.Count;
            if (itemCount == 0)
                return -1;
            double itemHeight = itemSize.Height;
            double itemWidth = itemSize.Width;
            int fromIndex, untilIndex;
            if (CanVerticallyScroll)
            {
                // Adding 0.5 before truncating rounds to the nearest row, so a row scrolled out by
                // more than half no longer counts. Example: itemHeight 70, offset 100 gives 1.93
                // and row 1; offset 110 gives 2.07 and row 2.
                int firstVisibleRow = Math.Max(0, (int)((VerticalOffset / itemHeight) + 0.5));
                int lastVisibleRow = (int)(((ViewportHeight + VerticalOffset) / itemHeight) + 0.5);
                int itemsPerRow = CalculateItemsPerRun(ExtentWidth, itemWidth);
                fromIndex = Math.Min(firstVisibleRow * itemsPerRow, itemCount - 1);
                // The upper bound spans at least one full row past fromIndex and is clamped to the
                // last item.
                untilIndex = Math.Min(
                        Math.Max(Math.Max(0, ((lastVisibleRow * itemsPerRow) - 1)), fromIndex + itemsPerRow - 1),
                        itemCount - 1);
            }
            else
            {
                int firstVisibleColumn = Math.Max(0, (int)((HorizontalOffset / itemWidth) + 0.5));
                int lastVisibleColumn = (int)(((ViewportWidth + HorizontalOffset) / itemWidth) + 0.5);
                int itemsPerColumn = CalculateItemsPerRun(ExtentHeight, itemHeight);
                fromIndex = Math.Min(firstVisibleColumn * itemsPerColumn, itemCount - 1);
                untilIndex = Math.Min(
                        Math.Max(Math.Max(0, ((lastVisibleColumn * itemsPerColumn) - 1)), fromIndex + itemsPerColumn - 1),
                        itemCount - 1);
            }
            for (int itemIndex = fromIndex; itemIndex <= untilIndex; ++itemIndex)
            {
                if (itemsHost.SelectedItems.Contains(items[itemIndex]))
                    return itemIndex;
            }
            return fromIndex;
        }

        /// <summary>
        /// Puts the row (or column) holding the index at the top (or left) edge, unlike the minimal
        /// scroll of BringIndexIntoView; a negative index throws.
        /// </summary>
        private void ScrollZoomingItemToView(int index)
        {
            if (index < 0)
                throw new ArgumentException("index must be larger than or equal to zero.");
            if (CanVerticallyScroll)
            {
                var itemsPerRow = CalculateItemsPerRow(ExtentWidth);
                var targetRow = index / itemsPerRow;
                SetVerticalOffset(targetRow * ItemHeight);
            }
            else
            {
                var itemsPerColumn = CalculateItemsPerColumn(ExtentHeight);
                var targetColumn = index / itemsPerColumn;
                SetHorizontalOffset(targetColumn * ItemWidth);
            }
        }

        protected override void OnIsZoomingChanged()
        {
            base.OnIsZoomingChanged();
            // The anchor is taken when zooming starts, using the item size at that moment, and
            // reset to -1 when zooming stops.
            zoomingItemIndex = IsZooming ? GetZoomItemIndex(ItemSize) : -1;
        }

        /// <summary>
        /// Validation for both length properties: finite doubles of at least 5 pass; a boxed value
        /// that is not a double fails the cast and is rejected.
        /// </summary>
        private static bool IsValidLength(object value)
        {
            try
            {
                var length = (double)value;
                return length >= 5 && !double.IsInfinity(length) && !double.IsNaN(length);
            }
            catch (InvalidCastException)
            {
                return false;
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Each child position i is turned into an item index through the generator's realized
            // position (i, 0), and the cell is derived from that index.
            IItemContainerGenerator generator = ItemContainerGenerator;
            // The layout is row-major when scrolling vertically and column-major otherwise,
            // matching the order in which measure realizes items.
            int itemsPerRow = CalculateItemsPerRow(finalSize.Width);
            // In horizontal mode ExtentHeight is itemsPerColumn * ItemHeight, so dividing it by
            // ItemHeight again yields the per-column count that measure used.
            int itemsPerColumn = CalculateItemsPerColumn(ExtentHeight);
            var itemSize = new Size(ItemWidth, ItemHeight);

            for (int i = 0; i < InternalChildren.Count; ++i)
            {
                UIElement child = InternalChildren[i];
                int itemIndex = generator.IndexFromGeneratorPosition(new GeneratorPosition(i, 0));
                int row = CanVerticallyScroll ? itemIndex / itemsPerRow : itemIndex % itemsPerColumn;
                int column = CanVerticallyScroll ? itemIndex % itemsPerRow : itemIndex / itemsPerColumn;
                // Cells are shifted by the animated offsets. Example: 4 per row, item 9 in
                // vertical mode lands in row 2, column 1, at (70 - AnimatedHorizontalOffset, 140 -
                // AnimatedVerticalOffset).
                child.Arrange(new Rect(column * itemSize.Width - AnimatedHorizontalOffset, row * itemSize.Height - AnimatedVerticalOffset, itemSize.Width, itemSize.Height));
            }

            return finalSize;
        }

        private void GenerateVisuals(int firstItemIndex, int lastItemIndex)
        {
            UIElementCollection children = InternalChildren;
            IItemContainerGenerator generator = ItemContainerGenerator;
            GeneratorPosition startPos = generator.GeneratorPositionFromIndex(firstItemIndex);
            // An Offset of zero means the first item is already realized at Index; otherwise Index
            // is the realized item before it, so the new container goes one slot later.
            int childIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;
            bool hasMissingContainer = false;

            // Selection restore below needs the owner's SelectedItems, so only a ListBox owner is
            // accepted.
            ListBox owner = ItemsControl.GetItemsOwner(this) as ListBox;
            if (owner == null)
                throw new InvalidCastException("ItemsOwner is not of type ListBox");

            // Passing true lets the walk start on an already realized item, so realized and
            // unrealized items in the range are visited in order.
            using (generator.StartAt(startPos, GeneratorDirection.Forward, true))
            {
                for (int itemIndex = firstItemIndex; itemIndex <= lastItemIndex; ++itemIndex, ++childIndex)
                {
                    bool newlyRealized;
                    var child = generator.GenerateNext(out newlyRealized) as FrameworkElement;
                    if (child == null)
                        break;
                    if (newlyRealized)
                    {
                        // A new container is inserted and, if its data item implements
                        // IVirtualizingAware, hooked to DataContextChanged and told rendering
                        // started; RecycleItems removes the hook again.
                        InsertNewContainerEx(childIndex, child);
                        IVirtualizingAware virtualizing = child.DataContext as IVirtualizingAware;
                        if (virtualizing != null)
                        {
                            child.DataContextChanged += child_DataContextChanged;
                            virtualizing.RenderingStarted(child);
                        }
                    }
                    else // The item is already realized
                    {
                        IList realizedChildren = RealizedChildren;
                        // A realized container that is not at this slot in _realizedChildren is
                        // one the generator handed out again; it gets its selection, hook and
                        // rendering notice again before it is placed.
                        if (childIndex >= realizedChildren.Count || realizedChildren[childIndex] != child)
                        {
                            var item = child as ListBoxItem;
                            if (item == null)
                                throw new InvalidCastException("Container is not of type ListBoxItem");
                            // IsSelected is only ever set to true here, from the owner's
                            // SelectedItems, for the data item now bound to the container.
                            if (item.IsSelected == false)
                            {
                                object obj = item.DataContext;
                                if (obj != null)
                                {
                                    if (owner.SelectedItems.Contains(obj))
                                        item.IsSelected = true;
                                }
                            }
                            IVirtualizingAware virtualizing = child.DataContext as IVirtualizingAware;
                            if (virtualizing != null)
                            {
                                child.DataContextChanged += child_DataContextChanged;
                                virtualizing.RenderingStarted(child);
                            }
                            // True when the container was moved inside the visual tree rather than
                            // added, which triggers InvalidateZState after the loop.
                            hasMissingContainer |= InsertRecycledContainer(childIndex, child);
                        }
                    }
                    // Every container in the range, new or reused, is measured at the fixed cell
                    // size.
                    child.Measure(new Size(ItemWidth, ItemHeight));
                }
            }

            // Removes visuals recycled during this pass that no longer appear in
            // _realizedChildren.
            DisconnectRecycledContainers();

            if (hasMissingContainer)
                this.InvalidateZState();
        }

        protected override int GetTargetIndexForKeyNavigation(Key key)
        {
            // Left, Right, Up and Down return raw neighbours that can fall below zero or past the
            // last item; only PageUp and PageDown clamp.
            int focusedItemIndex = FocusedItemIndex;
            int itemsPerRow = CalculateItemsPerRow(ViewportWidth);
            int itemsPerColumn = CalculateItemsPerColumn(ViewportHeight);
            switch (key)
            {
                case Key.Left:
                    return focusedItemIndex - 1;
                case Key.Right:
                    return focusedItemIndex + 1;
                case Key.Up:
                    return focusedItemIndex - itemsPerRow;
                case Key.Down:
                    return focusedItemIndex + itemsPerRow;
                // A page is a viewport's worth of items. Example: viewport 300 x 200 with 70 x 70
                // items gives 4 per row, 2 per column, 8 per page; from index 5 PageUp yields 5 %
                // 4 = 1, and PageDown with 20 items yields 13.
                case Key.PageUp:
                    {
                        if (focusedItemIndex >= itemsPerRow * itemsPerColumn)
                            return focusedItemIndex - itemsPerRow * itemsPerColumn;
                        return focusedItemIndex % itemsPerRow;
                    }
                case Key.PageDown:
                    {
                        if (focusedItemIndex + itemsPerRow * itemsPerColumn < ItemsOwner.Items.Count)
                            return focusedItemIndex + itemsPerRow * itemsPerColumn;
                        else
                            return ItemsOwner.Items.Count - 1;
                    }
                default:
                    // Keys other than these six throw.
                    throw new InvalidOperationException("Unsupported key");
            }
        }

        /// <summary>
        /// Keeps RenderingStarted and RenderingStopped paired when a live container's data changes.
        /// </summary>
        private void child_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The old data item is told to stop before the new one is told to start; either side
            // is skipped if it does not implement IVirtualizingAware.
            if (e.OldValue != null)
            {
                IVirtualizingAware virtualizing = e.OldValue as IVirtualizingAware;
                if (virtualizing != null)
                    virtualizing.RenderingStopped((FrameworkElement)sender);
            }
            if (e.NewValue != null)
            {
                IVirtualizingAware virtualizing = e.NewValue as IVirtualizingAware;
                if (virtualizing != null)
                    virtualizing.RenderingStarted((FrameworkElement)sender);
            }
        }

        #region Realized children management

        /// <summary>
        /// Gets the list of realized children.  If none are available because ArrangeChildren has not been called, then 
        /// this method calls EnsureRealizedChildren(...) to build the list of realized children from the Children collection.
        /// </summary>
        private IList RealizedChildren
        {
            get
            {
                EnsureRealizedChildren();
                return _realizedChildren;
            }
        }

        /// <summary>
        /// If there are no realized children and there are children in the Children collection (implying they are non-virtualized
        /// children or that ArrangeChildren(...) has not yet been called) then we take those Children and add them to the realized
        /// children list.
        /// </summary>
        private void EnsureRealizedChildren()
        {
            // If realized children is null then we need to build it from the Children collection.
            if (_realizedChildren == null)
            {
                // On first use the list is seeded with whatever children already exist, in their
                // visual order.
                UIElementCollection children = InternalChildren;
                _realizedChildren = new List<UIElement>(children.Count);
                for (int i = 0; i < children.Count; i++)
                    _realizedChildren.Add(children[i]);
            }
            // If the Children collection is empty there is nothing realized anymore.
            else if (InternalChildren.Count <= 0)
                _realizedChildren.Clear();
        }

        /// <summary>
        /// Maps a position in _realizedChildren to the same container's index in InternalChildren
        /// by scanning forward from that position, since not-yet-disconnected containers can sit
        /// ahead of it; when the position is out of range or the container is not found, the input
        /// is returned.
        /// </summary>
        private int ChildIndexFromRealizedIndex(int realizedChildIndex)
        {
            if (realizedChildIndex < _realizedChildren.Count)
            {
                UIElement realizedChild = _realizedChildren[realizedChildIndex];
                UIElementCollection children = InternalChildren;
                for (int i = realizedChildIndex; i < children.Count; i++)
                {
                    if (children[i] == realizedChild)
                        return i;
                }
            }
            return realizedChildIndex;
        }

        /// <summary>
        /// Goes through all of the realized children and removes them from the Children collection if they are no longer visible.
        /// As an optimization this method will also trigger the virtualized item generator to "recycle" the items instead of
        /// re-creating their containers from scratch the next time they are requested.
        /// </summary>
        private void RecycleItems(int firstVisibleItemIndex, int lastVisibleItemIndex)
        {
            IList realizedChildren = RealizedChildren;
            IItemContainerGenerator generator = ItemContainerGenerator;
            // Walks backward so RemoveRange at itemIndex does not shift positions still to be
            // visited. Example: realized items 0 to 11 with visible range 8 to 35 recycle
            // positions 7 down to 0.
            for (int itemIndex = realizedChildren.Count - 1; itemIndex >= 0; --itemIndex)
            {
                var itemPos = new GeneratorPosition(itemIndex, 0);
                int itemNumber = generator.IndexFromGeneratorPosition(itemPos);

                // only remove the item if it falls outside our target range.
                if (itemNumber < firstVisibleItemIndex || itemNumber > lastVisibleItemIndex)
                {
                    // A negative item number means the generator could not map the position, and
                    // that container is left in place.
                    if (itemNumber >= 0)
                    {
                        var element = realizedChildren[itemIndex] as FrameworkElement;
                        if (element != null)
                        {
                            IVirtualizingAware virtualizing = element.DataContext as IVirtualizingAware;
                            if (virtualizing != null)
                            {
                                // The hook is removed before RenderingStopped, so later
                                // DataContext changes on the pooled container no longer reach this
                                // item.
                                element.DataContextChanged -= child_DataContextChanged;
                                virtualizing.RenderingStopped(element);
                            }
                        }
                        ((IRecyclingItemContainerGenerator)generator).Recycle(itemPos, 1);
                        _realizedChildren.RemoveRange(itemIndex, 1);
                    }
                }
            }
        }

        private void InsertNewContainerEx(int childIndex, UIElement container)
        {
            InsertContainer(childIndex, container, false);
        }

        private bool InsertRecycledContainer(int childIndex, UIElement container)
        {
            return InsertContainer(childIndex, container, true);
        }

        /// <summary>
        /// Inserts a container at childIndex in generator order and at the matching visual slot,
        /// one past the previous realized child's visual index; returns true when a still-parented
        /// recycled container had to be moved instead of added.
        /// </summary>
        private bool InsertContainer(int childIndex, UIElement container, bool isRecycled)
        {
            bool hasMissingContainer = false;
            UIElementCollection children = InternalChildren;
            int offsetChildrenIndex = 0;
            if (childIndex > 0)
            {
                offsetChildrenIndex = ChildIndexFromRealizedIndex(childIndex - 1);
                offsetChildrenIndex++;
            }
            // To improve performance we bypass the insertion logic if this
            // child container is already in the right position.
            if (!isRecycled || offsetChildrenIndex >= children.Count || children[offsetChildrenIndex] != container)
            {
                if (offsetChildrenIndex < children.Count)
                {
                    int recycleStartPos = offsetChildrenIndex;
                    if (isRecycled && VisualTreeHelper.GetParent(container) != null)
                    {
                        children.MoveVisualChild(container, children[offsetChildrenIndex]);
                        hasMissingContainer = true;
                    }
                    else
                    {
                        InsertInternalChild(recycleStartPos, container);
                    }
                }
                else
                {
                    if (isRecycled && VisualTreeHelper.GetParent(container) != null)
                    {
                        children.MoveVisualChild(container, null);
                        hasMissingContainer = true;
                    }
                    else
                    {
                        AddInternalChild(container);
                    }
                }
            }
            // The realized list always takes the generator-order index, whatever happened in the
            // visual tree.
            _realizedChildren.Insert(childIndex, container);

            // Runs for both new and recycled containers, so each is prepared for the item it now
            // shows.
            ItemContainerGenerator.PrepareItemContainer(container);
            return hasMissingContainer;
        }

        /// <summary>
        /// Disconnects all of the containers identified by the indices in the given range from the visual tree.  This is usually done after 
        /// items have been recycled.
        /// </summary>
        private void DisconnectRecycledContainers()
        {
            // Walks the visual children against _realizedChildren in order; each child that is not
            // the next expected realized container is removed. Example: children [A, B, C] with
            // realized [A, C] remove B.
            int scanIndex = 0; // this index is used to scan the entire realized children list
            UIElement scanChild;
            UIElement firstRealizedChild = _realizedChildren.Count > 0 ? _realizedChildren[0] : null;

            UIElementCollection children = InternalChildren;
            for (int i = 0; i < children.Count; i++)
            {
                scanChild = children[i];

                // If we reach the next realized child we can stop scanning positions because we are 
                // back in sync with the children.  
                if (scanChild == firstRealizedChild)
                {
                    scanIndex++;
                    if (scanIndex < _realizedChildren.Count)
                    // Get next realized child, skipping over items which are scrolled out of view
                    {
                        firstRealizedChild = _realizedChildren[scanIndex];
                    }
                    else
                    // We got to the end of the list of realized children, so set to null
                    {
                        firstRealizedChild = null;
                    }
                }
                // Otherwise, the child we're visiting is in a gap in the realized children, so remove it
                else
                {
                    RemoveInternalChildRange(i, 1);
                    // Removal shifts later children down into slot i, so the same index is checked
                    // again.
                    i--; // continue process again with the item that was just put in this slot
                    // Note: only have to decrement i, have it reevaluate the same index again because RemoveInternalChildRange
                    // is going to put a new item into the current slot, and items will not shift backwards on their own.
                }
            }
        }

        /// <summary>
        /// Debug helper method to verify that the realized children list matches the visual children.
        /// </summary>
        [Conditional("DEBUG")]
        private void debug_VerifyRealizedChildren()
        {
            ItemContainerGenerator generator = ItemContainerGenerator as ItemContainerGenerator;
            ItemsControl owner = ItemsControl.GetItemsOwner(this);

            if (generator != null && owner != null)
            {
                foreach (UIElement child in InternalChildren)
                {
                    int index = generator.IndexFromContainer(child);
                    if (index != -1)
                    {
                        GeneratorPosition pos = ItemContainerGenerator.GeneratorPositionFromIndex(index);
                    }
                }
            }
        }

        // Verifies that realized children and actual children (visual children) are in sync.
        [Conditional("DEBUG")]
        private void debug_AssertRealizedChildrenEqualVisualChildren()
        {
            UIElementCollection children = InternalChildren;
            for (int i = 0; i < children.Count; i++)
            {
            }
        }
        #endregion

        #region Helper methods

        private Size CalculateExtent(Size availableSize, int itemCount)
        {
            return CalculateExtent(availableSize, new Size(ItemWidth, ItemHeight), itemCount);
        }

        /// <summary>
        /// Chooses the layout axis: horizontal scrolling fills columns limited by height, otherwise
        /// rows limited by width.
        /// </summary>
        private Size CalculateExtent(Size availableSize, Size itemSize, int itemCount)
        {
            return CanHorizontallyScroll
                       ? CalculateExtentHorizontalScrollMode(availableSize.Height, itemSize, itemCount)
                       : CalculateExtentVerticalScrollMode(availableSize.Width, itemSize, itemCount);
        }

        /// <summary>
        /// Example: width 300 and 70 x 70 items with 10 items give 4 per row and an extent of 280 x
        /// 70 * ceil(2.5) = 210.
        /// </summary>
        public static Size CalculateExtentVerticalScrollMode(double availableWidth, Size itemSize, int itemCount)
        {
            int itemsPerRow = CalculateItemsPerRun(availableWidth, itemSize.Width);
            return new Size(itemsPerRow * itemSize.Width, itemSize.Height * Math.Ceiling((double)itemCount / itemsPerRow));
        }

        /// <summary>
        /// Example: height 200 and 70 x 70 items with 10 items give 2 per column and an extent of
        /// 70 * 5 = 350 x 140.
        /// </summary>
        public static Size CalculateExtentHorizontalScrollMode(double availableHeight, Size itemSize, int itemCount)
        {
            int itemsPerColumn = CalculateItemsPerRun(availableHeight, itemSize.Height);
            return new Size(itemSize.Width * Math.Ceiling((double)itemCount / itemsPerColumn), itemsPerColumn * itemSize.Height);
        }

        private int CalculateItemsPerColumn(double availableHeight)
        {
            return CalculateItemsPerRun(availableHeight, ItemHeight);
        }

        private int CalculateItemsPerRow(double availableWidth)
        {
            return CalculateItemsPerRun(availableWidth, ItemWidth);
        }

        public static int CalculateItemsPerRun(double runLength, double itemLength)
        {
            // Clamped to at least 1, so a run shorter than one item still holds one item and the
            // index divisions by this count never divide by zero.
            return Math.Max(1, (int)Math.Floor(runLength / itemLength));
        }

        private void CalculateVisibleRows(out int firstVisibleRow, out int lastVisibleRow)
        {
            // Same visible-row formula MeasureOverride applies inline.
            firstVisibleRow = Math.Max(0, (int)Math.Floor(AnimatedVerticalOffset / ItemHeight));
            lastVisibleRow = (int)Math.Ceiling((ViewportHeight + AnimatedVerticalOffset) / ItemHeight);
        }

        private void CalculateVisibleColumns(out int firstVisibleColumn, out int lastVisibleColumn)
        {
            firstVisibleColumn = Math.Max(0, (int)Math.Floor(AnimatedHorizontalOffset / ItemWidth));
            lastVisibleColumn = (int)Math.Ceiling((ViewportWidth + AnimatedHorizontalOffset) / ItemWidth);
        }
        #endregion

        protected override Size ItemSize
        {
            // Current cell size, read by OnIsZoomingChanged when the zoom anchor is chosen.
            get { return new Size(ItemWidth, ItemHeight); }
        }

        protected override double MouseWheelLineFactor
        {
            get { return 1.0; }
        }

        /// <summary>
        /// Rubber-band selection: an item is added or removed only when its cell rectangle
        /// intersects one of the two selection rectangles but not the other; returns whether
        /// SelectedItems changed.
        /// </summary>
        protected override bool UpdateSelection(Rect newRectangle, Rect oldRectangle)
        {
            bool hasChanged = false;
            // The most important thing to realize is that neither rectangle has an origin of (0,0) 
            // The origin is on the screen, where, for simplicity, our top left corner is placed.

            ListBox selectionHost = ItemsOwner;
            if (selectionHost.Items.IsEmpty)
                return hasChanged;
            Thickness itemPadding;
            // The first child's margin is taken as every item's margin; without a FrameworkElement
            // child no margin is applied.
            if (Children.Count > 0)
            {
                var element = Children[0] as FrameworkElement; // all items are the same so we just look at the offset of one of them
                if (element != null)
                {
                    itemPadding = element.Margin;
                }
                else
                {
                    itemPadding = new Thickness();
                }
            }
            else
            {
                itemPadding = new Thickness();
            }
            Size itemSize = new Size(ItemWidth, ItemHeight);

            int totalItemCount = selectionHost.Items.Count;
            // The layout is recomputed from the actual size so all items can be hit-tested, not
            // only realized ones.
            Size extent = CalculateExtent(new Size(ActualWidth, ActualHeight), itemSize, totalItemCount);
            int itemsPerRow = CalculateItemsPerRun(extent.Width, itemSize.Width);
            int itemsPerColumn = CalculateItemsPerRun(extent.Height, itemSize.Height);

            // When neither rectangle touches the item area, no item's state can change and the
            // loop is skipped.
            var fullRectangle = new Rect(0, 0, extent.Width, extent.Height);

            // This call supposedly fixed a bug where a margin set on the header would impact the selection rect
            fullRectangle.Offset(Margin.Left, Margin.Top);

            // Here we identify the area within which our items are actually drawn.  
            // We use this later in some optimizations to make sure we only run through special code when it's needed.
            if (fullRectangle.IntersectsWith(newRectangle) || fullRectangle.IntersectsWith(oldRectangle))
            {
                // Cells are in content coordinates, with no scroll offset subtracted, and use the
                // same row and column order as ArrangeOverride.
                for (int itemNumber = 0; itemNumber < totalItemCount; itemNumber++)
                {
                    // Items fill rows when scrolling vertically and columns otherwise, as in ArrangeOverride.

                    // Find the row this item would be drawn on
                    int row = CanVerticallyScroll ? itemNumber / itemsPerRow : itemNumber % itemsPerColumn;

                    // Once we know the row, we can find the column of the item on that row.
                    int actualSiblingItemNumber = CanVerticallyScroll ? itemNumber % itemsPerRow : itemNumber / itemsPerColumn;

                    // Calculate the rectangle of the current item from its row and column.
                    var itemOrigin = new Point();
                    itemOrigin.Offset(actualSiblingItemNumber * itemSize.Width, row * itemSize.Height);

                    var itemRectangle = new Rect(itemOrigin, itemSize);
                    itemRectangle.Offset(Margin.Left, Margin.Top);

                    // Shrink the rectangle by the item margin.
                    itemRectangle.X += itemPadding.Left;
                    itemRectangle.Y += itemPadding.Top;
                    // Example: margin 5 on every side turns a 70 x 70 cell at (140, 70) into the
                    // hit area (145, 75, 60, 60), before the panel margin offset.
                    itemRectangle.Width -= itemPadding.Left + itemPadding.Right;
                    itemRectangle.Height -= itemPadding.Top + itemPadding.Bottom;

                    bool inSelection = itemRectangle.IntersectsWith(newRectangle);
                    bool wasInSelection = itemRectangle.IntersectsWith(oldRectangle);

                    // if it was added to the selection _OR_ it was removed from the selection
                    // we need to flag a UI update
                    if (inSelection != wasInSelection)
                    {
                        object item = ItemsOwner.Items[itemNumber];
                        if (inSelection)
                        {
                            // The Contains checks keep an item from being added twice or removed
                            // when absent, so hasChanged reflects only real changes.
                            if (!selectionHost.SelectedItems.Contains(item))
                            {
                                selectionHost.SelectedItems.Add(item);
                                hasChanged = true;
                            }
                        }
                        else
                        {
                            if (selectionHost.SelectedItems.Contains(item))
                            {
                                selectionHost.SelectedItems.Remove(item);
                                hasChanged = true;
                            }
                        }
                    }
                }
            }
            return hasChanged;
        }
    }
}
