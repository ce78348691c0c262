using System.Windows;

namespace Ellemex.Recode.Helper.DragDrop
{
    /// <summary>
    /// Defines a contract for items controls that can handle drop events.
    /// </summary>
    public interface IItemsControlDropHandler
    {
        /// <summary>
        /// Chooses the effect shown while dragging; OnDrop then receives the data and the item
        /// index to insert at.
        /// </summary>
        DragDropEffects OnQueryDragDropEffects(IDataObject data);

        void OnDrop(IDataObject data, int insertionIndex);

        DataTemplate DataTemplate { get; set; } 
    }
}
