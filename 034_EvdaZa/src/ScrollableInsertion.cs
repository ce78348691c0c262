/*
 * Works out, for a drag over an ItemsControl or a plain visual, which item container is under the
 * pointer, the index a drop would insert at, whether the pointer is in that container's first
 * half, and the data item it holds. PrepareAutoScrolling stores these in protected fields that
 * adorner subclasses read. It returns a scroll vector that is nonzero only when the pointer lies
 * within a margin of the control's start or end edge along the scroll axis. TryFindDropTargetItem
 * walks up the visual and logical trees to the nearest IDropTargetItem.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EvdaZa.Extensions;

namespace EvdaZa
{
  internal class ScrollableInsertion : SimpleInsertion
  {
    /// <summary>
    /// Fallback item size for GroupItem targets when the panel reports an empty or zero size.
    /// </summary>
    static readonly Size defaultItemSize = new Size(70, 70);

    protected ItemsControl targetItemsControl;
    protected FrameworkElement targetItemContainer;
    /// <summary>
    /// Stays -1 until PrepareAutoScrolling sets it; InsertionIndex returns it unchanged.
    /// </summary>
    int insertionIndex = -1;
    protected DragDropOrientations orientation;
    protected bool isInFirstHalf;
    /// <summary>
    /// Replaced from the AutoScrollVelocity attached property on each call that finds a container.
    /// </summary>
    Point autoScrollVelocity = new Point(1, 1);

    public override void RemoveAdorner()
    {
    }

    public override int? InsertionIndex
    {
      get { return insertionIndex; }
    }

    public override Vector PrepareAutoScrolling(DragEventArgs e, FrameworkElement targetElement, TargetType ttype)
    {
      Vector v = new Vector(0, 0);
      var itemCount = 0;
      bool isTargetControlChanged = false;

      targetItemsControl = targetElement as ItemsControl;
      // drop event passed on Items using targetElement
      if (targetItemsControl != null)
      {
        itemCount = targetItemsControl.Items.Count;

        // Drop Target appears on empty ItemContorls
        if (itemCount <= 0)
        {
          targetItemContainer = null;
          insertionIndex = 0;
          TargetItem = null;
          return v;
        }

        // Resolution order is the container holding the event source, then the nearest container,
        // then an enclosing GroupItem. For ShowContent and ShowHover, reaching a fallback means
        // the pointer is not on an item, so TargetItem is cleared later.
        targetItemContainer = DragDropUtilities.GetItemContainer(targetItemsControl, e.OriginalSource as DependencyObject);

        if (targetItemContainer == null)
        {
          targetItemContainer = DragDropUtilities.GetNearestContainer(targetItemsControl, e);

          if (targetItemContainer == null)
          {
            targetItemContainer = (e.OriginalSource as DependencyObject).TryFindAncestor<GroupItem>(targetItemsControl, item => true);
          }

          if (ttype == TargetType.ShowContent || ttype == TargetType.ShowHover)
          {
            isTargetControlChanged = true;
          }
        }

        if (targetItemContainer == null)
        {
          // With no container at all, the drop appends after the last item; the last container is
          // kept only for adorner placement.
          targetItemContainer = targetItemsControl.ItemContainerGenerator.ContainerFromIndex(itemCount - 1) as FrameworkElement;
          insertionIndex = itemCount;
          isInFirstHalf = false;

          if (ttype == TargetType.ShowContent || ttype == TargetType.ShowHover)
          {
            targetItemContainer = null;
          }

          TargetItem = (targetItemContainer != null) ? targetItemContainer.DataContext : null;
          return v;
        }

        orientation = DragDropHelper.GetOrientation(targetItemsControl, targetItemContainer);

        if (targetItemContainer is GroupItem)
        {
          // A GroupItem target inserts at the end of the items.
          insertionIndex = itemCount;
        }
        else
        {
          insertionIndex = targetItemsControl.ItemContainerGenerator.IndexFromContainer(targetItemContainer);
        }
      }
      // drop event passed on Visual using  targetElement
      else
      {
        // For a target that is not an ItemsControl, the nearest IDropTargetItem ancestor of the
        // source is used; no index or scrolling is computed here.
        FrameworkElement element = e.OriginalSource as FrameworkElement;
        if (element != null)
        {
          targetItemContainer = ScrollableInsertion.TryFindDropTargetItem(element);
          TargetItem = (targetItemContainer != null) ? targetItemContainer.DataContext : null;
          isInFirstHalf = true;
          orientation = DragDropOrientations.VerticalInsert;
          return v;
        }
      }

      if (targetItemContainer != null)
      {
        autoScrollVelocity = (Point)targetElement.GetValue(DragDropHelper.AutoScrollVelocityProperty);
        Size? itemSize = null;

        if (targetItemContainer is GroupItem)
        {
          // item containers may be recycled. if VirtualizingGroupingItemsPanel sets the size of item containers, use the size.
          // if not, use default size.
          try
          {
            var size = VirtualizingGroupingItemsPanel.GetItemSize(targetItemsControl);
            if (size.IsEmpty || size.Width == 0 || size.Height == 0)
              itemSize = defaultItemSize;
            else
              itemSize = size;
          }
          catch (InvalidOperationException)
          {
            itemSize = defaultItemSize;
          }
          isInFirstHalf = true;
        }
        else
        {
          var pnt = e.GetPosition(targetItemContainer);
          isInFirstHalf = DragDropUtilities.IsInFirstHalf(targetItemContainer, pnt, orientation.IsOrientationSet(DragDropOrientations.VerticalInsert));
          // A pointer in the second half inserts after the container, e.g. a container at index 3
          // gives index 4.
          if (!isInFirstHalf)
          {
            insertionIndex++;
          }
        }

        TargetItem = (isTargetControlChanged) ? null : targetItemContainer.DataContext;

        double pos, maxScrollRange, targetRange, autoScrollMargin, velocity;

        if (orientation.IsOrientationSet(DragDropOrientations.VerticalScroll))
        {
          Point pt = e.GetPosition(targetElement);
          pos = pt.Y;
          maxScrollRange = targetElement.ActualHeight;

          if (itemSize != null)
          {
            Size s = (Size)itemSize;
            targetRange = s.Height - 1;
          }
          else
          {
            targetRange = targetItemContainer.ActualHeight - 1;
          }
        }
        else
        {
          pos = e.GetPosition(targetElement).X;
          maxScrollRange = targetElement.ActualWidth;
          if (itemSize != null)
          {
            targetRange = itemSize.Value.Width - 1;
          }
          else
          {
            targetRange = targetItemContainer.ActualWidth - 1;
          }
        }

        // The edge margin is one item length minus one, capped at a third of the control's length,
        // e.g. 70-high items in a 150-high control give min(69, 50) = 50.
        autoScrollMargin = targetRange;

        if (autoScrollMargin > maxScrollRange / 3)
        {
          autoScrollMargin = maxScrollRange / 3;
        }

        // Speed is the property value times 5, scaled by how far into the margin the pointer is:
        // velocity 5, targetRange 69 and pos 10 give v.Y = -5 * 59 = -295.
        velocity = (orientation.IsOrientationSet(DragDropOrientations.HorizontalScroll) ? autoScrollVelocity.X : autoScrollVelocity.Y) * 5;

        if (pos < autoScrollMargin)
        {
          // move up or left
          if (orientation.IsOrientationSet(DragDropOrientations.HorizontalScroll))
          {
            v.X = -velocity * (targetRange - pos);
          }
          else
          {
            v.Y = -velocity * (targetRange - pos);
          }
        }
        else if (maxScrollRange - autoScrollMargin < pos)
        {
          // move down or right
          if (orientation.IsOrientationSet(DragDropOrientations.HorizontalScroll))
          {
            // Mirrors the start edge, measured from maxScrollRange minus targetRange.
            v.X = velocity * (pos - (maxScrollRange - targetRange));
          }
          else
          {
            v.Y = velocity * (pos - (maxScrollRange - targetRange));
          }
        }
      }
      else
      {
        // Without a container, the state resets to inserting at index 0 with no target item.
        targetItemContainer = null;
        insertionIndex = 0;
        isInFirstHalf = false;
        TargetItem = null;
      }

      return v;
    }

    public static FrameworkElement TryFindDropTargetItem(DependencyObject item)
    {
      // Only ancestors are tested, never the starting item itself; each step uses the visual
      // parent for a Visual and the logical parent otherwise.
      while (item != null)
      {
        Visual visual = item as Visual;

        if (visual != null)
        {
          item = VisualTreeHelper.GetParent(item);
        }
        else
        {
          item = LogicalTreeHelper.GetParent(item);
        }

        IDropTargetItem dropTarget = item as IDropTargetItem;

        if (dropTarget != null)
        {
          return (FrameworkElement)dropTarget;
        }
      }

      return null;
    }
  }
}
