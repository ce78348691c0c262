/*
 * Lays out equally sized items in one row or column and creates containers only for the items in
 * view. Each measure pass works out the item size, sets the scroll extent to the item size times
 * the item count, and clamps the viewport to that extent. It then turns the animated scroll offset
 * into a range of item indexes, realizes and measures containers for that range, and passes the
 * same range to CleanUpItems. Arrange places each realized child from its item index and the
 * animated offset. Bring-into-view, key navigation and rubber-band selection all compute positions
 * from the same ItemWidth and ItemHeight.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using EvdaZa;

namespace MiniHub.Controls
{
    ///<summary>
    /// This panel acts like a VirtualizingStackPanel but all items are the same size, and
    /// since it is virtualized, it doesn't require that all items are in memory or that
    /// they all be measured.
    ///</summary>
    public sealed class PhysicalScrollVirtualizingStackPanel : VirtualizingSelectionRectPanel
    {
        /// <summary>
        /// Defaults to Vertical and is read again on every measure, arrange, navigation and
        /// selection call.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty
         = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(PhysicalScrollVirtualizingStackPanel),
                                       new PropertyMetadata(Orientation.Vertical));

        #region Properties

        ///<summary>
        /// Gets or sets whether the items will be arrange Horizontally or Vertically.
        ///</summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// PositiveInfinity means the width is not known yet, and InitializeItemSize then measures
        /// a container to get it; the setter is private, so only this panel sets the width.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty
            = DependencyProperty.Register("ItemWidth", typeof (double), typeof (PhysicalScrollVirtualizingStackPanel),
                                          new FrameworkPropertyMetadata(Double.PositiveInfinity));

        [TypeConverter(typeof(LengthConverter))]
        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            private set { SetValue(ItemWidthProperty, value); }
        }

        /// <summary>
        /// Same convention as ItemWidth: infinity means the height has to be measured from a
        /// container.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty
            = DependencyProperty.Register("ItemHeight", typeof (double), typeof (PhysicalScrollVirtualizingStackPanel),
                                          new FrameworkPropertyMetadata(Double.PositiveInfinity));

        [TypeConverter(typeof(LengthConverter))]
        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            private set { SetValue(ItemHeightProperty, value); }
        }

        /// <summary>
        /// Subtracted from the items owner's actual width (vertical) or actual height (horizontal)
        /// when the cross-axis item size is set.
        /// </summary>
        public double InsideScrollBarSize { get; set; }


        #endregion

        /// <summary>
        /// Desired size of the first container from its last measurement; it stays 0x0 until a
        /// container has been measured, and in horizontal mode its height is the fallback item
        /// height.
        /// </summary>
        Size initialSize;

        public PhysicalScrollVirtualizingStackPanel()
            : base()
        {
            // Subscribes to the scroll owner's resize while loaded; the matching removal on
            // Unloaded keeps repeated load cycles from adding duplicate handlers. Nothing is
            // hooked if ScrollOwner is null at load time.
            Loaded += (sender, args) =>
                          {
                              if (ScrollOwner != null)
                                  ScrollOwner.SizeChanged += ScrollOwner_SizeChanged;
                          };
            Unloaded += (sender, args) =>
                            {
                                if (ScrollOwner != null)
                                    ScrollOwner.SizeChanged -= ScrollOwner_SizeChanged;

                            };
        }

        /// <summary>
        /// The width set here only lasts until the measure it triggers, because InitializeItemSize
        /// resets ItemWidth from the items owner in vertical mode.
        /// </summary>
        void ScrollOwner_SizeChanged(object sender, EventArgs e)
        {
            if (Orientation == Orientation.Vertical)
            {
                ItemWidth = ScrollOwner.ActualWidth;
            }
            InvalidateMeasure();
        }

        /// <summary>
        /// Example (vertical): ItemHeight is infinite and the first container wants 300x40, so
        /// ItemHeight becomes 40. Owner width 500 with InsideScrollBarSize 17 gives ItemWidth 483.
        /// If the owner has no width yet, availableSize.Width is used, and that can itself be
        /// infinite. The main-axis size is measured only while it is still infinite, so it is taken
        /// once.
        /// </summary>
        private void InitializeItemSize(Size availableSize)
        {
            //If the item height\width was set to infinity then measure a child to see how big it wants to be.
            if (Orientation == Orientation.Vertical)
            {
                if (Double.IsPositiveInfinity(ItemHeight))
                {
                    initialSize = GetContainerSize();
                    ItemHeight = initialSize.Height;
                }
                ItemWidth = ItemsOwner.ActualWidth - InsideScrollBarSize;
                if (ItemWidth <= 0)
                {
                    ItemWidth = availableSize.Width;
                }

            }
            // Horizontal mirror: the width comes from the first container, and the height comes
            // from the owner's height minus the scrollbar size, falling back to the container's
            // height when the result is not positive.
            if (Orientation == Orientation.Horizontal)
            {
                if (Double.IsPositiveInfinity(ItemWidth))
                {
                    initialSize = GetContainerSize();
                    ItemWidth = GetContainerSize().Width;
                }
                ItemHeight = ItemsOwner.ActualHeight - InsideScrollBarSize;
                if (ItemHeight <= 0)
                {
                    ItemHeight = initialSize.Height;
                }

            }

        }

        /// <summary>
        /// Precondition: at least one item exists; MeasureOverride calls this only when the count
        /// is above zero. Item 0 is generated, added and prepared here if it is not realized, and
        /// it then stays among InternalChildren like any other realized container. The
        /// unconstrained measure gives its natural size.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "items")]
        private Size GetContainerSize()
        {
            UIElementCollection items = InternalChildren;
            IItemContainerGenerator generator = ItemContainerGenerator;
            UIElement item = generator.GetItemContainerGeneratorForPanel(this).ContainerFromIndex(0) as UIElement;
            if (item == null)
            {
                GeneratorPosition itemPos = generator.GeneratorPositionFromIndex(0);
                bool isNewlyRealized;
                using (generator.StartAt(itemPos, GeneratorDirection.Forward, true))
                {
                    item = generator.GenerateNext(out isNewlyRealized) as UIElement;
                    if (isNewlyRealized)
                    {
                        AddInternalChild(item);
                        generator.PrepareItemContainer(item);
                    }
                }
            }

            item.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            return item.DesiredSize;
        }

        /// <summary>
        /// Which axis to scroll is decided by CanHorizontallyScroll, not Orientation; negative
        /// indexes return after the base call.
        /// </summary>
        protected override void BringIndexIntoView(int index)
        {
            base.BringIndexIntoView(index);
            if (index < 0) return;
            if (CanHorizontallyScroll)
            {
                HorizontalBringIndexIntoView(index);
            }
            else
            {
                VerticalBringIndexIntoView(index);
            }
        }

        /// <summary>
        /// Example: ItemWidth 100, viewport 350, offset 120. The low bound is ceil(1.2)=2 and the
        /// high bound is ceil(3.7)=4. Index 1 scrolls to 100 so its left edge is aligned; index 5
        /// scrolls to 600-350=250 so its right edge is aligned; indexes 2 and 3 leave the offset
        /// unchanged.
        /// </summary>
        private void HorizontalBringIndexIntoView(int index)
        {
            int firstItemBottomIndex = (int)Math.Ceiling(HorizontalOffset / ItemWidth);
            int firstItemTopIndex = (int)Math.Ceiling((ViewportWidth + HorizontalOffset - ItemWidth) / ItemWidth);
            if (index < firstItemBottomIndex)
            {
                SetHorizontalOffset(index * ItemWidth);
            }
            else if (index >= firstItemTopIndex)
            {
                SetHorizontalOffset(((index + 1) * ItemWidth) - ViewportWidth);
            }
        }

        /// <summary>
        /// Vertical mirror of the horizontal case: an index above the range is aligned to the top,
        /// and one at or past the upper bound is aligned to the bottom.
        /// </summary>
        private void VerticalBringIndexIntoView(int index)
        {
            int firstItemBottomIndex = (int)Math.Ceiling(VerticalOffset / ItemHeight);
            int firstItemTopIndex = (int)Math.Ceiling((ViewportHeight + VerticalOffset - ItemHeight) / ItemHeight);
            if (index < firstItemBottomIndex)
            {
                SetVerticalOffset(index * ItemHeight);
            }
            else if (index >= firstItemTopIndex)
            {
                SetVerticalOffset(((index + 1) * ItemHeight) - ViewportHeight);
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            int itemCount = ItemsOwner.Items.Count;

            // With no items, the extent and viewport are reset before the method returns, skipping sizing and container work.
            if (itemCount == 0)
            {
                if (ExtentWidth != 0 || ExtentHeight != 0 || ViewportWidth != 0 || ViewportHeight != 0)
                {
                    ExtentWidth = 0;
                    ExtentHeight = 0;
                    ViewportWidth = 0;
                    ViewportHeight = 0;
                    InvalidateScrollInfo();
                }
                SetVerticalOffset(VerticalOffset);
                SetHorizontalOffset(HorizontalOffset);
                return Size.Empty;
            }

            // Must run before CalculateExtent, because the extent is built from the item size this
            // sets.
            InitializeItemSize(availableSize);
            
            // Example: vertical, 50 items of 483x40 gives an extent of 483x2000.
            Size childlayoutSize = CalculateExtent(itemCount); 

            // Scroll info is invalidated only on a real change, so repeated measures with the same
            // count and size do not notify the scroll owner.
            if (childlayoutSize.Width != ExtentWidth ||
                childlayoutSize.Height != ExtentHeight)
            {
                ExtentWidth = childlayoutSize.Width;
                ExtentHeight = childlayoutSize.Height;
                InvalidateScrollInfo();
            }

            // Available 600 high with an extent of 2000 gives a viewport of 600; with 10 items the
            // extent and the viewport are both 400.
            double viewPortWidth = Math.Min(ExtentWidth, availableSize.Width);
            double viewPortHeight = Math.Min(ExtentHeight, availableSize.Height);

            if (viewPortWidth != ViewportWidth || viewPortHeight != ViewportHeight)
            {
                ViewportWidth = viewPortWidth;
                ViewportHeight = viewPortHeight;
                InvalidateScrollInfo();
            }

            // The current offsets go back through the setters after the extent and viewport are
            // updated, before the visible range is derived.
            SetVerticalOffset(VerticalOffset);
            SetHorizontalOffset(HorizontalOffset);
            int firstItemBottomIndex, firstItemTopIndex;

            if (Orientation == Orientation.Vertical)
            {
                // Uses the animated offset so containers match what is drawn during a scroll
                // animation. Example: offset 130, height 40, viewport 600 gives 3 to
                // ceil(18.25)=19, an inclusive range. Near the end the range can pass the last
                // item; GenerateVisuals stops when the generator runs out.
                firstItemBottomIndex = Math.Max(0, (int)Math.Floor(AnimatedVerticalOffset / ItemHeight));
                firstItemTopIndex = Math.Max(0, (int)Math.Ceiling((ViewportHeight + AnimatedVerticalOffset) / ItemHeight));    
            }
            else
            {
                firstItemBottomIndex = Math.Max(0, (int)Math.Floor(AnimatedHorizontalOffset / ItemWidth));
                firstItemTopIndex = Math.Max(0, (int)Math.Ceiling((ViewportWidth + AnimatedHorizontalOffset) / ItemWidth));    
            }
            
            GenerateVisuals(firstItemBottomIndex, firstItemTopIndex);
            CleanUpItems(firstItemBottomIndex, firstItemTopIndex);
            // The desired size is the full extent, not the viewport.
            return childlayoutSize;
        }

        /// <summary>
        /// Relies on InternalChildren being in generator order, which GenerateVisuals keeps by
        /// inserting at the matching child index. Position (i, 0) maps child i back to its item
        /// index.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (InternalChildren.Count == 0)
            {
                return finalSize;
            }
            IItemContainerGenerator generator = ItemContainerGenerator;

            for (int i = 0; i < InternalChildren.Count; i++)
            {
                UIElement child = InternalChildren[i];
                int itemIndex = generator.IndexFromGeneratorPosition(new GeneratorPosition(i, 0));
                int row = Orientation == Orientation.Vertical ? itemIndex : 0;
                int col = Orientation == Orientation.Horizontal ? itemIndex : 0;
                // Example: item 3, height 40, animated offset 130 gives y = -10, so the item is
                // partly above the top edge.
                child.Arrange(new Rect(((col * ItemWidth) - AnimatedHorizontalOffset),
                                       ((row * ItemHeight) - AnimatedVerticalOffset),
                                       ItemWidth,
                                       ItemHeight));

            }
            return finalSize;
        }

        /// <summary>
        /// An Offset of 0 means item firstItemIndex is already realized at child slot Index.
        /// Otherwise the item falls after realized child Index, so its container belongs at
        /// Index+1. childIndex then advances once per item so that inserts stay in item order.
        /// </summary>
        private void GenerateVisuals(int firstItemIndex, int lastItemIndex)
        {
            UIElementCollection items = InternalChildren;

            IItemContainerGenerator generator = ItemContainerGenerator;
            GeneratorPosition startPos = generator.GeneratorPositionFromIndex(firstItemIndex);
            int childIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;
            using (generator.StartAt(startPos, GeneratorDirection.Forward, true))
            {
                for (int itemIndex = firstItemIndex; itemIndex <= lastItemIndex; ++itemIndex)
                {
                    bool newlyRealized;
                    var child = generator.GenerateNext(out newlyRealized) as FrameworkElement;

                    if (child == null)
                    {
                        break;
                    }

                    if (newlyRealized)
                    {
                        InsertNewContainer(childIndex, child);
                    }

                    // Every container is measured at the fixed item size, whether it is new or
                    // reused.
                    child.Measure(new Size(ItemWidth, ItemHeight));
                    childIndex++;
                }
            }
        }
        
        /// <summary>
        /// itemsPerCol is how many items fit across the viewport width and itemsPerRow how many fit
        /// down its height, each at least 1, so a page is their product. Example: a viewport one
        /// item wide and 600 high with 40-high items gives 1 and 15, so Up and Down move by one and
        /// a page moves by 15. Left, Right, Up and Down are not clamped and can return -1 or Count.
        /// </summary>
        protected override int GetTargetIndexForKeyNavigation(Key key)
        {
            var focusedItemIndex = FocusedItemIndex;

            int itemsPerCol = (int)Math.Max(ViewportWidth / ItemWidth, 1);
            int itemsPerRow = (int)Math.Max(ViewportHeight / ItemHeight, 1);

            switch (key)
            {
                case Key.Left:
                    return (focusedItemIndex - 1);

                case Key.Right:
                    return (focusedItemIndex + 1);

                case Key.Up:
                    return (focusedItemIndex - itemsPerCol);

                case Key.Down:
                    return (focusedItemIndex + itemsPerCol);

                case Key.PageUp:
                    if (focusedItemIndex >= (itemsPerCol * itemsPerRow))
                    {
                        return (focusedItemIndex - (itemsPerCol * itemsPerRow));
                    }
                    else
                    {
                        // With less than a page above, the result keeps the column position: with
                        // itemsPerCol 1 it is always 0.
                        return (focusedItemIndex % itemsPerCol);
                    }

                case Key.PageDown:
                    if (focusedItemIndex + (itemsPerCol * itemsPerRow) < ItemsOwner.Items.Count)
                    {
                        return (focusedItemIndex + (itemsPerCol * itemsPerRow));
                    }
                    else
                    {
                        // With less than a page below, the result is clamped to the last item.
                        return (ItemsOwner.Items.Count - 1);
                    }
            }

            // Every key that has no case above ends here.
            throw new InvalidOperationException("Unsupported key");
        }

        /// <summary>
        /// A single row or column, so one dimension is the item size and the other is the item size
        /// times the count.
        /// </summary>
        private Size CalculateExtent(int itemCount)
        {
            if (Orientation == Orientation.Horizontal)
            {
                return new Size(ItemWidth * itemCount, ItemHeight);
            }
            return new Size(ItemWidth, ItemHeight * itemCount);
        }

        protected override Size ItemSize
        {
            get { return new Size(ItemWidth, ItemHeight); }
        }

        protected override double MouseWheelLineFactor
        {
            get { return 1; }
        }

        /// <summary>
        /// Tests rectangles against item slots in layout coordinates starting at the first item,
        /// not at the scroll position. It walks every item, so items without containers can be
        /// selected too. Only items whose hit state differs between the old and new rectangles are
        /// touched. As a result, selections made another way and never crossed by the drag stay as
        /// they are. Returns true if anything was added or removed.
        /// </summary>
        protected override bool UpdateSelection(Rect newRectangle, Rect oldRectangle)
        {
            bool selectionChanged = false;
            var itemsOwner = ItemsOwner;
            
            if (itemsOwner.Items.IsEmpty)
            {
                return selectionChanged;
            }

            Size itemSize = new Size(ItemWidth, ItemHeight);
            int itemCount = itemsOwner.Items.Count;
            Size childlayoutSize = CalculateExtent(itemCount);

            Rect panelRect = new Rect(0, 0, childlayoutSize.Width, childlayoutSize.Height);

            // If neither rectangle reaches the laid-out area, no item can change, so the loop over
            // every item is skipped.
            if (panelRect.IntersectsWith(newRectangle) || panelRect.IntersectsWith(oldRectangle))
            {
                for (int itemIndex = 0; itemIndex < itemCount; ++itemIndex)
                {
                    int row = Orientation == Orientation.Horizontal ? 0 : itemIndex;
                    int col = Orientation == Orientation.Horizontal ? itemIndex : 0;
                    Point offset = new Point(0, 0);
                    offset.Offset(col * itemSize.Width, row * itemSize.Height);
                    Rect itemRect = new Rect(offset, itemSize);

                    // Shrinks each side by 7: a 483x40 slot becomes 469x26, so the rectangle has
                    // to reach past that margin to count as a hit.
                    itemRect.Inflate(-7, -7);

                    bool newHit = itemRect.IntersectsWith(newRectangle);
                    bool oldHit = itemRect.IntersectsWith(oldRectangle);

                    if (newHit != oldHit)
                    {
                        object item = ItemsOwner.Items[itemIndex];

                        if (newHit)
                        {
                            // The Contains checks keep an item from being added twice and skip
                            // removing an item that is not selected.
                            if (!itemsOwner.SelectedItems.Contains(item))
                            {
                                itemsOwner.SelectedItems.Add(item);
                                selectionChanged = true;
                            }
                        }
                        else
                        {
                            if (itemsOwner.SelectedItems.Contains(item))
                            {
                                itemsOwner.SelectedItems.Remove(item);
                                selectionChanged = true;
                            }
                        }
                    }
                }
            }
            return selectionChanged;
        }


    }
}
