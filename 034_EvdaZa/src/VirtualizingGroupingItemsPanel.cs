/*
 * Lays out the items of one CollectionViewGroup as a wrapping grid of uniform cells and creates
 * containers only for rows inside a viewport described by VerticalOffset, ViewportHeight and
 * HeaderPanelHeight. MeasureOverride computes the visible item range, recycles containers outside
 * it through CleanUpItems, and generates or reuses containers for the range. It keeps
 * _realizedChildren in item order alongside InternalChildren, which may still hold recycled
 * containers until DisconnectRecycledContainers removes them. A MeasureConstraints snapshot skips
 * repeated work when nothing changed, and unloading or item changes mark it stale. Containers
 * whose data implements IVirtualizingAware are told when rendering starts and stops.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Specialized;
using System.Windows.Data;
using System.Collections;
using System.Windows.Controls.Primitives;
using EvdaZa.Extensions;

namespace EvdaZa
{
  public class VirtualizingGroupingItemsPanel : VirtualizingPanel, IVirtualizingScroll
  {
    /// <summary>
    /// Realized containers in generator order; built lazily from InternalChildren and can differ
    /// from it while recycled containers are still attached.
    /// </summary>
    private List<UIElement> _realizedChildren;
    /// <summary>
    /// Set from DataContext at initialization; while null, MeasureOverride reports zero height and
    /// realizes nothing.
    /// </summary>
    CollectionViewGroup group;
    /// <summary>
    /// Top of the panel relative to the viewport; negative once the panel starts above the
    /// viewport, as the visibility test in MeasureOverride expects.
    /// </summary>
    double verticalOffset;
    double viewportHeight;
    double? headerPanelHeight;

    /// <summary>
    /// Inputs of the last measure that realized items. IsItemsUpdated is set true outside
    /// MeasureOverride so the next comparison fails, since a fresh snapshot always has it false.
    /// </summary>
    MeasureConstraints lastMeasureConstraints;

    /// <summary>
    /// Inherited, so one value set on an ancestor applies to every nested panel; the default is
    /// 70x70.
    /// </summary>
    public static readonly DependencyProperty ItemSizeProperty = DependencyProperty.RegisterAttached(
      "ItemSize", typeof(Size), typeof(VirtualizingGroupingItemsPanel), new FrameworkPropertyMetadata(new Size(70, 70),
      FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.Inherits));

    /// <summary>
    /// Set on the enclosing GroupItem so that code holding the GroupItem can reach this panel.
    /// </summary>
    public static readonly DependencyProperty GroupingItemsPanelProperty = DependencyProperty.RegisterAttached(
      "GroupingItemsPanel", typeof(VirtualizingGroupingItemsPanel), typeof(VirtualizingGroupingItemsPanel));

    /// <summary>
    /// Inherited like ItemSize, with 3.5 on every side by default.
    /// </summary>
    public static readonly DependencyProperty ItemMarginProperty = DependencyProperty.RegisterAttached(
      "ItemMargin", typeof(Thickness), typeof(VirtualizingGroupingItemsPanel), new FrameworkPropertyMetadata(new Thickness(3.5),
      FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.Inherits));

    /// <summary>
    /// Changing it triggers both measure and arrange.
    /// </summary>
    public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
      "IsExpanded", typeof(bool), typeof(VirtualizingGroupingItemsPanel), new FrameworkPropertyMetadata(true,
      FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

    private IList RealizedChildren
    {
      get
      {
        EnsureRealizedChildren();
        return _realizedChildren;
      }
    }

    /// <summary>
    /// Copies the current InternalChildren only once; after that, InsertContainer, CleanUpItems,
    /// OnItemsChanged and the reset paths keep the list in step.
    /// </summary>
    private void EnsureRealizedChildren()
    {
      if (_realizedChildren == null)
      {
        UIElementCollection realizedChildren = this.InternalChildren;
        _realizedChildren = new List<UIElement>(realizedChildren.Count);
        for (int i = 0; i < realizedChildren.Count; i++)
        {
          _realizedChildren.Add(realizedChildren[i]);
        }
      }
    }

    /// <summary>
    /// Maps a position in _realizedChildren to its position in InternalChildren by scanning forward
    /// from the same index, since recycled containers can sit in front of it. For example, realized
    /// [A,B] with children [X,A,B] maps 1 to 2. It returns the input unchanged when the index is
    /// past the list or the child is not found.
    /// </summary>
    private int ChildIndexFromRealizedIndex(int realizedChildIndex)
    {
      if (realizedChildIndex < _realizedChildren.Count)
      {
        var cachedChild = _realizedChildren[realizedChildIndex];
        var internalChildren = this.InternalChildren;
        for (int i = realizedChildIndex; i < internalChildren.Count; i++)
        {
          if (internalChildren[i] == cachedChild)
          {
            return i;
          }
        }
      }
      return realizedChildIndex;
    }

    private void InsertNewContainer(int childIndex, UIElement container)
    {
      InsertContainer(childIndex, container, false);
    }

    private bool InsertRecycledContainer(int childIndex, UIElement container)
    {
      return InsertContainer(childIndex, container, true);
    }

    /// <summary>
    /// Places the container right after the UI child of the previous realized item so that
    /// InternalChildren keeps generator order. A recycled container still parented here is moved
    /// rather than re-added, and the return value reports that move so the caller can invalidate
    /// z-order.
    /// </summary>
    private bool InsertContainer(int childIndex, UIElement container, bool isRecycled)
    {
      bool removedRecycledContainer = false;

      UIElementCollection internalChildren = this.InternalChildren;

      int uiChildIndex = 0;
      if (childIndex > 0)
      {
        // start at next child
        uiChildIndex = ChildIndexFromRealizedIndex(childIndex - 1);
        uiChildIndex++;
      }
      // if we have the exact same object, dont do anything.
      if (!isRecycled || uiChildIndex >= internalChildren.Count || internalChildren[uiChildIndex] != container)
      {
        if (uiChildIndex < internalChildren.Count)
        {
          int insertIndex = uiChildIndex;
          if (isRecycled && VisualTreeHelper.GetParent(container) != null)
          {
            internalChildren.MoveVisualChild(container, internalChildren[uiChildIndex]);
            removedRecycledContainer = true;
          }
          else
          {
            InsertInternalChild(insertIndex, container);
          }
        }
        // move children to preserve child index order
        else if (isRecycled && VisualTreeHelper.GetParent(container) != null)
        {
          // Past the last child, a still-parented recycled container is moved with no destination;
          // otherwise the container is appended.
          internalChildren.MoveVisualChild(container, null);
          removedRecycledContainer = true;
        }
        else
        {
          AddInternalChild(container);
        }
      }

      // The realized list is updated even when the exact container was already in place; then the
      // generator prepares the container for its item.
      _realizedChildren.Insert(childIndex, container);
      ItemContainerGenerator.PrepareItemContainer(container);

      return removedRecycledContainer;
    }

    /// <summary>
    /// Disconnects recycled containers that are still parented to the panel
    /// </summary>
    private void DisconnectRecycledContainers()
    {
      // A cursor into _realizedChildren advances each time a child equals the next expected
      // realized container; any other child is a leftover recycled one and is removed, e.g.
      // children [A,X,B] with realized [A,B] removes X.
      int cachedChildsIndex = 0;
      UIElement cachedChild;
      UIElement child = _realizedChildren.Count > 0 ? _realizedChildren[0] : null;
      UIElementCollection internalChildren = this.InternalChildren;
      for (int i = 0; i < internalChildren.Count; i++)
      {
        cachedChild = internalChildren[i];
        if (cachedChild == child)
        {
          cachedChildsIndex++;
          if (cachedChildsIndex < _realizedChildren.Count)
          {
            child = _realizedChildren[cachedChildsIndex];
          }
          else
          {
            child = null;
          }
        }
        else
        {
          //RemoveRange is quite slow on large lists perform remove manually.
          RemoveInternalChildRange(i, 1);
          // Steps back so that the child which slid into slot i is checked next.
          i--;
        }
      }
    }

    /// <summary>
    /// Calls to this and the next method compile away outside DEBUG builds.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    private void debug_VerifyRealizedChildren()
    {
      System.Windows.Controls.ItemContainerGenerator generator = ItemContainerGenerator as System.Windows.Controls.ItemContainerGenerator;
      ItemsControl itemsOwner = ItemsControl.GetItemsOwner(this);
      if (generator != null && itemsOwner != null)
      {
        foreach (UIElement child in this.InternalChildren)
        {
          int index = generator.IndexFromContainer(child);
          if (index != -1)
          {
            GeneratorPosition position = ItemContainerGenerator.GeneratorPositionFromIndex(index);
          }
        }
      }
    }

    [System.Diagnostics.Conditional("DEBUG")]
    private void debug_AssertRealizedChildrenEqualVisualChildren()
    {
      UIElementCollection children = this.InternalChildren;
      for (int i = 0; i < children.Count; i++)
      {
      }
    }

    protected override void OnInitialized(EventArgs e)
    {
      base.OnInitialized(e);
      // The group is captured only here, so later DataContext changes do not update it; the panel
      // then registers itself on the nearest GroupItem ancestor.
      group = this.DataContext as CollectionViewGroup;
      GroupItem gitem = this.TryFindAncestor<GroupItem>();
      if (gitem != null)
      {
        VirtualizingGroupingItemsPanel.SetGroupingItemsPanel(gitem, this);
      }

      this.Loaded += new RoutedEventHandler(self_Loaded);
      this.Unloaded += new RoutedEventHandler(self_Unloaded);
    }

    private void self_Loaded(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// On unload every container is discarded from the generator and the panel, and the constraints
    /// are marked stale so the next measure rebuilds.
    /// </summary>
    private void self_Unloaded(object sender, RoutedEventArgs e)
    {
      var generator = this.ItemContainerGenerator;
      if (generator != null)
      {
        generator.RemoveAll();
      }
      RemoveInternalChildRange(0, this.InternalChildren.Count);
      if (_realizedChildren != null)
      {
        _realizedChildren.Clear();
      }
      lastMeasureConstraints.IsItemsUpdated = true;
    }

    /// <summary>
    /// This setter and the two below invalidate measure only when the value changes, which makes
    /// the visible range be recomputed.
    /// </summary>
    public double VerticalOffset
    {
      get { return verticalOffset; }
      set
      {
        if (value != verticalOffset)
        {
          verticalOffset = value;
          this.InvalidateMeasure();
        }
      }
    }

    public double ViewportHeight
    {
      get { return viewportHeight; }
      set
      {
        if (value != viewportHeight)
        {
          viewportHeight = value;
          this.InvalidateMeasure();
        }
      }
    }

    public double? HeaderPanelHeight
    {
      get { return headerPanelHeight; }
      set
      {
        if (value != headerPanelHeight)
        {
          headerPanelHeight = value;
          this.InvalidateMeasure();
        }
      }
    }

    public static void SetItemSize(DependencyObject obj, Size value)
    {
      if (obj == null)
        throw new ArgumentNullException("obj");

      obj.SetValue(VirtualizingGroupingItemsPanel.ItemSizeProperty, value);
    }

    public static Size GetItemSize(DependencyObject obj)
    {
      if (obj == null)
        throw new ArgumentNullException("obj");

      return (Size)obj.GetValue(VirtualizingGroupingItemsPanel.ItemSizeProperty);
    }

    public static VirtualizingGroupingItemsPanel GetGroupingItemsPanel(DependencyObject obj)
    {
      if (obj == null)
        throw new ArgumentNullException("obj");

      return (VirtualizingGroupingItemsPanel)obj.GetValue(VirtualizingGroupingItemsPanel.GroupingItemsPanelProperty);
    }

    public static void SetGroupingItemsPanel(DependencyObject obj, VirtualizingGroupingItemsPanel value)
    {
      if (value == null)
        throw new ArgumentNullException("value");
      if (obj == null)
        throw new ArgumentNullException("obj");

      obj.SetValue(VirtualizingGroupingItemsPanel.GroupingItemsPanelProperty, value);
    }

    public static void SetItemMargin(DependencyObject obj, Thickness value)
    {
      if (obj == null)
        throw new ArgumentNullException("obj");

      obj.SetValue(VirtualizingGroupingItemsPanel.ItemMarginProperty, value);
    }

    public static Thickness GetItemMargin(DependencyObject obj)
    {
      if (obj == null)
        throw new ArgumentNullException("obj");

      return (Thickness)obj.GetValue(VirtualizingGroupingItemsPanel.ItemMarginProperty);
    }

    public bool IsExpanded
    {
      get { return (bool)GetValue(IsExpandedProperty); }
      set { SetValue(IsExpandedProperty, value); }
    }

    protected override Size MeasureOverride(Size availableSize)
    {
      if (group == null)
      {
        return new Size(availableSize.Width, 0);
      }

      // The extent covers every item in the group, whatever is realized; e.g. width 300 with 70x70
      // cells gives 4 per row, so 10 items give 280x210.
      int itemCount = group.ItemCount;
      Size extent = CalculateExtent(availableSize.Width, itemCount);

      // Realization needs a known header height; until one is set, only the extent is reported.
      if (HeaderPanelHeight != null && itemCount > 0)
      {
        int itemsPerRow = CalculateItemsPerRow(extent.Width);
        double itemHeight = ItemSize.Height;
        // offsetY is the top of the first item row relative to the viewport top; the test skips
        // realization when the whole panel is above or below the viewport.
        double offsetY = VerticalOffset + HeaderPanelHeight.Value;
        if (offsetY + extent.Height > 0 && offsetY < ViewportHeight)
        {
          // For example, offsetY -150, viewport 300 and item height 70 give first row 2 and end
          // row 7, so items 8 through 27 at 4 per row; the last index can exceed the item count.
          int firstVisibleRowIndex = Math.Max(0, (int)Math.Floor(-offsetY / itemHeight));
          int lastVisibleRowIndex = (int)Math.Ceiling((ViewportHeight - offsetY) / itemHeight);
          var measureConstraints = new MeasureConstraints
          {
            AvailableSize = availableSize,
            FirstVisibleItemIndex = firstVisibleRowIndex * itemsPerRow,
            LastVisibleItemIndex = (lastVisibleRowIndex * itemsPerRow) - 1,
            ItemCount = itemCount,
            ItemSize = ItemSize,
            IsItemsUpdated = false
          };
          // Identical inputs mean the realized set is already correct, so measure returns early.
          if (measureConstraints.Equals(lastMeasureConstraints))
          {
            return extent;
          }
          lastMeasureConstraints = measureConstraints;
          EnsureRealizedChildren();
          // Containers outside the new range are recycled before generation so they can be reused
          // for newly visible items.
          CleanUpItems(measureConstraints.FirstVisibleItemIndex, measureConstraints.LastVisibleItemIndex);
          if (measureConstraints.FirstVisibleItemIndex < itemCount)
          {
            UIElementCollection children = this.InternalChildren;
            var generator = this.ItemContainerGenerator;
            GeneratorPosition startPos = generator.GeneratorPositionFromIndex(measureConstraints.FirstVisibleItemIndex);
            // A nonzero offset points between realized items, so the new container goes after the
            // realized item at Index.
            int childIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;
            bool hasRemovedRecycledContainers = false;

            // A ListBox owner is required because its SelectedItems is used to restore selection
            // on reused containers.
            var listbox = ItemsControl.GetItemsOwner(this) as ListBox;
            if (listbox == null)
            {
              throw new InvalidCastException("ItemsOwner is not of type ListBox");
            }

            // allowStartAtRealizedItem is true, so an already realized item at the start position
            // is returned rather than skipped.
            using (generator.StartAt(startPos, GeneratorDirection.Forward, true))
            {
              for (int itemIndex = measureConstraints.FirstVisibleItemIndex; itemIndex <= measureConstraints.LastVisibleItemIndex; ++itemIndex, ++childIndex)
              {
                bool newlyRealized;

                FrameworkElement child = generator.GenerateNext(out newlyRealized) as FrameworkElement;

                // GenerateNext returns null past the last item, which ends the loop when the
                // visible range overruns the count.
                if (child == null)
                {
                  break;
                }
                // A new container is inserted and its IVirtualizingAware data notified; the
                // DataContextChanged handler keeps that notification in step if the data later
                // changes.
                if (newlyRealized)
                {
                  // Here we realize child inserting at insertindex
                  InsertNewContainer(childIndex, child);
                  var virtualGroupingItem = child.DataContext as IVirtualizingAware;
                  if (virtualGroupingItem != null)
                  {
                    child.DataContextChanged += child_DataContextChanged;
                    virtualGroupingItem.RenderingStarted(child);
                  }
                }
                else
                {
                  IList rc = RealizedChildren;
                  // A container already at this slot needs nothing. Otherwise it is a reused
                  // container that is put back in place, reselected if its item is in the
                  // ListBox's selection, and reported to its IVirtualizingAware data.
                  if (childIndex >= rc.Count || rc[childIndex] != child)
                  {
                    ListBoxItem item = child as ListBoxItem;
                    if (item == null)
                    {
                      throw new InvalidCastException("Container is not of type ListBoxItem");
                    }

                    if (!item.IsSelected)
                    {
                      var itemDataContext = item.DataContext as object;
                      if ((itemDataContext != null) && listbox.SelectedItems.Contains(itemDataContext))
                      {
                        item.IsSelected = true;
                      }
                    }

                    var virtualGroupingItem = child.DataContext as IVirtualizingAware;
                    if (virtualGroupingItem != null)
                    {
                      child.DataContextChanged += child_DataContextChanged;
                      virtualGroupingItem.RenderingStarted(child);
                    }

                    hasRemovedRecycledContainers |= InsertRecycledContainer(childIndex, child);
                  }
                }
                // measuring
                child.Measure(ItemSize);
              }
            }

            // remove invisible recycled children
            DisconnectRecycledContainers();

            // Invalidate Z-order when removed anything.
            if (hasRemovedRecycledContainers)
            {
              this.InvalidateZState();
            }
          }
        }
      }
      return extent;
    }

    /// <summary>
    /// When a reused container gets a different item, the rendering registration moves from the old
    /// data item to the new one.
    /// </summary>
    void child_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // ensures to un-register reference from old data context.
      if (e.OldValue != null)
      {
        var itemContainerOld = e.OldValue as IVirtualizingAware;
        if (itemContainerOld != null)
        {
          itemContainerOld.RenderingStopped((FrameworkElement)sender);
        }
      }

      // register new data context.
      if (e.NewValue != null)
      {
        var itemContainerNew = e.NewValue as IVirtualizingAware;
        if (itemContainerNew != null)
        {
          itemContainerNew.RenderingStarted((FrameworkElement)sender);
        }
      }
    }

    /// <summary>
    /// Arrange the children
    /// </summary>
    protected override Size ArrangeOverride(Size finalSize)
    {
      // Each child's generator position gives its item index, which sets column = index mod
      // itemsPerRow and row = index div itemsPerRow; e.g. item 9 at 4 per row with 70x70 cells
      // lands at (70, 140). With an infinite item width, CalculateItemsPerRow returns 1, so items
      // stack at full width.
      IItemContainerGenerator generator = this.ItemContainerGenerator;
      int itemsPerRow = CalculateItemsPerRow(finalSize.Width);
      Size itemSize = ItemSize;
      if (itemSize.Width.IsInfinityOrNaN())
      {
        itemSize.Width = finalSize.Width;
      }
      for (int i = 0; i < this.InternalChildren.Count; ++i)
      {
        UIElement child = this.InternalChildren[i];
        // The child's slot is used as its generator position, which relies on InternalChildren
        // matching realized order after DisconnectRecycledContainers.
        int itemIndex = generator.IndexFromGeneratorPosition(new GeneratorPosition(i, 0));
        int rowIndex = itemIndex / itemsPerRow;
        int itemIndexInRow = itemIndex % itemsPerRow;
        child.Arrange(new Rect(itemIndexInRow * itemSize.Width, rowIndex * itemSize.Height, itemSize.Width, itemSize.Height));
      }
      return finalSize;
    }

    /// <summary>
    /// Holds measure constraints to avoid unnecessary measure passes
    /// </summary>
    struct MeasureConstraints : IEquatable<MeasureConstraints>
    {
      /// <summary>
      /// Equality compares all six fields, so any change in size, range, count or the item-change
      /// flag forces a full measure.
      /// </summary>
      public Size AvailableSize;
      public int FirstVisibleItemIndex;
      public int LastVisibleItemIndex;
      public int ItemCount;
      public Size ItemSize;
      public bool IsItemsUpdated;

      public bool Equals(MeasureConstraints other)
      {
        return this.AvailableSize == other.AvailableSize
          && this.FirstVisibleItemIndex == other.FirstVisibleItemIndex
          && this.LastVisibleItemIndex == other.LastVisibleItemIndex
          && this.ItemCount == other.ItemCount
          && this.ItemSize == other.ItemSize
          && this.IsItemsUpdated == other.IsItemsUpdated;
      }
    }

    #region Clean Items

    /// <summary>
    /// Walks realized containers from last to first so that removals do not shift indices still to
    /// be visited. Each container whose item is outside the range has its handler detached, its
    /// IVirtualizingAware data told to stop, and is returned to the generator. It stays in
    /// InternalChildren until DisconnectRecycledContainers runs.
    /// </summary>
    private void CleanUpItems(int firstVisibleItemIndex, int lastVisibleItemIndex)
    {
      IList children = (IList)this.RealizedChildren;
      IItemContainerGenerator generator = this.ItemContainerGenerator;
      for (int i = children.Count - 1; i >= 0; i--)
      {
        // Position (i, 0) is the i-th realized item, matching index i in _realizedChildren.
        GeneratorPosition childGeneratorPos = new GeneratorPosition(i, 0);
        int itemIndex = generator.IndexFromGeneratorPosition(childGeneratorPos);
        if (itemIndex < firstVisibleItemIndex || itemIndex > lastVisibleItemIndex)
        {
          FrameworkElement fe = children[i] as FrameworkElement;
          if (fe != null)
          {
            var virtualGroupingItem = fe.DataContext as IVirtualizingAware;
            if (virtualGroupingItem != null)
            {
              fe.DataContextChanged -= child_DataContextChanged;
              virtualGroupingItem.RenderingStopped(fe);
            }
          }
          ((IRecyclingItemContainerGenerator)generator).Recycle(childGeneratorPos, 1);
          _realizedChildren.RemoveRange(i, 1);
        }
      }
    }
    #endregion

    #region Update

    protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
    {
      if (args == null)
      {
        throw new ArgumentNullException("args");
      }
      // Reset clears the realized list and marks the constraints stale; removals, replacements and
      // moves drop the affected UI children at the old position from both lists; other actions are
      // not handled here.
      switch (args.Action)
      {
        case NotifyCollectionChangedAction.Reset:
          if (_realizedChildren != null)
          {
            _realizedChildren.Clear();
          }
          lastMeasureConstraints.IsItemsUpdated = true;
          return;
        case NotifyCollectionChangedAction.Remove:
        case NotifyCollectionChangedAction.Replace:
        case NotifyCollectionChangedAction.Move:
          GeneratorPosition removePosition = args.Action == NotifyCollectionChangedAction.Move ? args.OldPosition : args.Position;
          // A negative index means the affected items had no realized containers, so only the flag
          // is updated.
          if (removePosition.Index >= 0)
          {
            RemoveInternalChildRange(removePosition.Index, args.ItemUICount);
            _realizedChildren.RemoveRange(removePosition.Index, args.ItemUICount);
          }
          // The constraints go stale only when realized containers were affected.
          lastMeasureConstraints.IsItemsUpdated |= args.ItemUICount > 0;
          return;
      }
    }

    #endregion

    #region Layout

    public FrameworkElement ScrollablePanel
    {
      get
      {
        return this.TryFindAncestor<VirtualizingListBoxPanel>();
      }
    }

    /// <summary>
    /// Calculates the extent of a VirtualizingPanel showing items within a list with uniform size
    /// </summary>
    /// <param name="availableWidth">The width available for the panel</param>
    /// <param name="itemCount">The number of items in the list</param>
    /// <returns>The desired size of the panel</returns>
    private Size CalculateExtent(double availableWidth, int itemCount)
    {
      return CalculateExtent(availableWidth, ItemSize, itemCount);
    }

    /// <summary>
    /// Calculates the extent of a VirtualizingPanel showing items within a list with uniform size
    /// </summary>
    /// <param name="availableWidth">The width available for the panel</param>
    /// <param name="itemSize">The uniform size of items</param>
    /// <param name="itemCount">The number of items in the list</param>
    /// <returns>The desired size of the panel</returns>
    public static Size CalculateExtent(double availableWidth, Size itemSize, int itemCount)
    {
      int itemsPerRow = CalculateItemsPerRow(availableWidth, itemSize);
      // An infinite or NaN item width makes the extent as wide as the available width; the height
      // is rows times item height, with a partial row rounded up.
      double extentWidth = itemSize.Width.IsInfinityOrNaN() ? availableWidth : (itemSize.Width * itemsPerRow);
      double extentHeight = itemSize.Height * Math.Ceiling((double)itemCount / (double)itemsPerRow);
      return new Size(extentWidth, extentHeight);
    }

    private Size ItemSize
    {
      get { return GetItemSize(this); }
    }

    private Thickness ItemMargin
    {
      get { return GetItemMargin(this); }
    }

    private int CalculateItemsPerRow(double availableWidth)
    {
      return CalculateItemsPerRow(availableWidth, ItemSize);
    }

    public static int CalculateItemsPerRow(double availableWidth, Size itemSize)
    {
      // always at least 1 item per row
      return Math.Max(1, (int)Math.Floor(availableWidth / itemSize.Width));
    }
    #endregion
  }
}
