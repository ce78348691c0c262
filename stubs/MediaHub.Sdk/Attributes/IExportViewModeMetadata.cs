// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IExportViewModeMetadata: the view mode an export belongs to (export metadata "ViewMode").

namespace Elnolin.Sdk.Attributes
{
    public interface IExportViewModeMetadata
    {
        string ViewMode { get; }
    }
}
