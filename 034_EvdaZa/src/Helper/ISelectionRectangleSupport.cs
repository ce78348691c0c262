/*
 * Contract a host implements so rectangle selection can scroll its content, read its visible
 * height, and update or clear the selection.
 */
using System.Windows;


namespace EvdaZa.Helper
{
    public interface ISelectionRectangleSupport
    {

        double VisibleHeight { get; }

        FrameworkElement Content { get; }

        void StartScrolling(Vector direction);
        void StopScrolling();
        bool UpdateSelection(Rect newRectangle, Rect oldRectangle);
        void ClearSelection();
    }
}
