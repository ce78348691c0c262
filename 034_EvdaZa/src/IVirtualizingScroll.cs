/*
 * Exposes the panel that virtualized scrolling operates on.
 */
using System.Windows;

namespace EvdaZa
{
    public interface IVirtualizingScroll
    {
        FrameworkElement ScrollablePanel { get; }
    }
}
