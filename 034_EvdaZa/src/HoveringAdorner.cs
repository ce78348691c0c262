/*
 * Marks the hovered item container by setting its Tag to true when shown and false when removed,
 * instead of drawing an adorner.
 */
namespace EvdaZa
{
  internal class HoveringAdorner : ScrollableInsertion
  {
    public override void ShowAdorner(bool isShow)
    {
      if (targetItemContainer != null)
      {
        if (isShow)
        {
          targetItemContainer.Tag = true;
        }
      }
    }

    public override void RemoveAdorner()
    {
      if (targetItemContainer != null)
      {
        targetItemContainer.Tag = false;
      }
    }
  }
}
