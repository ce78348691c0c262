// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IExportSidebarItemMetadata: the metadata of a sidebar items provider export: the sidebar
// category it fills (ParentId) and its place there (Priority).

namespace Elnolin.Sdk.Attributes
{
    public interface IExportSidebarItemMetadata
    {
        string ParentId { get; }

        double Priority { get; }
    }
}
