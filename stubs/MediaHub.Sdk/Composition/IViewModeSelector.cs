// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IViewModeSelector: an entry of a view-mode menu (exported with ExportViewModeSelectorAttribute).

namespace Elnolin.Sdk.Composition
{
    public interface IViewModeSelector
    {
    }
}
