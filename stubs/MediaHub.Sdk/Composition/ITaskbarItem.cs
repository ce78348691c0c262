// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ITaskbarItem: an item plug-ins export into a view mode's taskbar (with IExportViewModeMetadata);
// Prio1 is its button for the first row (null: none).

namespace Elnolin.Sdk.Composition
{
    public interface ITaskbarItem
    {
        TaskbarButtonInfo Prio1 { get; }
    }
}
