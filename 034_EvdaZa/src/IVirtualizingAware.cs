/*
 * Notified when an item container starts or stops being rendered.
 */
using System.Windows;

namespace EvdaZa
{
    public interface IVirtualizingAware
    {
        void RenderingStarted(FrameworkElement itemContainer);
        void RenderingStopped(FrameworkElement itemContainer);
    }
}
