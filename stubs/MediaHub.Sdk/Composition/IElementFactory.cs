// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IElementFactory: makes a WPF element for a data context (a taskbar button, a balloon tip).

using System.Windows;

namespace Elnolin.Sdk.Composition
{
    public interface IElementFactory
    {
        FrameworkElement Create(object dataContext);
    }
}
