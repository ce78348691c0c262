/*
 * Base drag-drop insertion strategy with no adorner, no scrolling and no insertion index;
 * subclasses override the virtual members, and TargetItem holds the data item under the pointer.
 */
using System.Windows;
using System.Windows.Controls;

namespace EvdaZa
{
  internal class SimpleInsertion
  {
    public object TargetItem { get; set; }

    public virtual void ShowAdorner(bool isShow)
    {
    }

    public virtual void RemoveAdorner()
    {
    }

    public virtual Vector PrepareAutoScrolling(DragEventArgs e, FrameworkElement targetElement, TargetType ttype)
    {
      return new Vector(0.0, 0.0);
    }

    public virtual void UpdateAdornerPosition(bool isShow)
    {
    }

    public virtual int? InsertionIndex
    {
      get { return null; }
    }
  }
}
