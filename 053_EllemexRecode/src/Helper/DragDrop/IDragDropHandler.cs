using System.Windows.Controls;

namespace Ellemex.Recode.Helper.DragDrop
{
    /// <summary>
    /// Defines an interface for handling drag and drop events for a given <see cref="ItemsControl"/>.
    /// </summary>
    public interface IDragDropHandler
    {
        /// <summary>
        /// Attach starts handling drag and drop on the control; Detach must stop it before the
        /// control is dropped.
        /// </summary>
        void Attach(ItemsControl control);

        void Detach();
    }
}
