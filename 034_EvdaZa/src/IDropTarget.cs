/*
 * Checks a drop at an insertion index, then performs it on a target item.
 */
using System.Windows;

namespace EvdaZa
{
    public interface IDropTarget
    {
        int CanDrop(DragEventArgs e, int insertionIndex);
        void Drop(DragEventArgs e, int insertionIndex, object targetItem);
    }
}
