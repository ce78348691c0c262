// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IExportPriorityMetadata: the export metadata of a part placed by priority.

namespace Elnolin.Sdk.Attributes
{
    public interface IExportPriorityMetadata
    {
    }
}
