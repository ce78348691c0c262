/*
 * Shows an insertion marker during drag and drop by asking a caller-supplied factory for an
 * adorner over the current target container. It uses the container, orientation and half-position
 * that PrepareAutoScrolling in the base class computes. The adorner is kept in a field so that
 * UpdateAdornerPosition can refresh it and RemoveAdorner can detach it.
 */
using System.Windows.Documents;

namespace EvdaZa
{
  internal class AdornedInsertion : ScrollableInsertion
  {
    /// <summary>
    /// The first argument is true when the drag orientation carries VerticalInsert.
    /// </summary>
    public delegate InsertionAdorner CreateAdorner(bool isSeparatorHorizontal, bool isInFirstHalf, System.Windows.UIElement adornedElement, AdornerLayer adornerLayer);

    protected InsertionAdorner insertionAdorner;
    CreateAdorner createAdorner;

    public AdornedInsertion(CreateAdorner creator)
    {
      createAdorner = creator;
    }

    public override void ShowAdorner(bool isShow)
    {
      if (targetItemContainer != null)
      {
        if (isShow)
        {
          AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(targetItemContainer);
          insertionAdorner = createAdorner(orientation.IsOrientationSet(DragDropOrientations.VerticalInsert), isInFirstHalf, targetItemContainer, adornerLayer);
        }
      }
    }

    public override void UpdateAdornerPosition(bool isShow)
    {
      if (insertionAdorner != null)
      {
        insertionAdorner.IsInFirstHalf = isInFirstHalf;

        // have to recreate InsertionAdorner when targetItemContainer is changed.
        if (insertionAdorner.AdornedElement != targetItemContainer)
        {
          RemoveAdorner();
          // If isShow is false, no new adorner is created and the field stays null after
          // RemoveAdorner, which the check below handles.
          ShowAdorner(isShow);
        }

        if (insertionAdorner != null)
          insertionAdorner.InvalidateVisual();
      }
    }

    public override void RemoveAdorner()
    {
      if (insertionAdorner != null)
      {
        insertionAdorner.Detach();
        insertionAdorner = null;
      }
    }
  }
}
