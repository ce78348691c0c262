/*
 * Exposes the object that a drop is aimed at.
 */
namespace EvdaZa
{
    public interface IDropTargetItem
    {
        object TargetItem { get; }
    }
}
