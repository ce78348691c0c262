// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ILibraryOptionsViewModel: the library options page, exported by the host. TryAddFolder adds a
// folder to the watched folders (false when it is refused, e.g. already watched); Apply stores the
// page's changes.

namespace Elnolin.Sdk.ViewModels
{
    public interface ILibraryOptionsViewModel
    {
        bool TryAddFolder(string folder);

        void Apply();
    }
}
