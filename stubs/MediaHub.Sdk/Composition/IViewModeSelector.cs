// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IViewModeSelector: an entry of a view-mode menu (exported with ExportViewModeSelectorAttribute):
// its title, and the view mode and item context it switches to.

namespace Elnolin.Sdk.Composition
{
    public interface IViewModeSelector
    {
        string Title { get; }

        object ViewMode { get; }

        object ItemContext { get; }
    }
}
