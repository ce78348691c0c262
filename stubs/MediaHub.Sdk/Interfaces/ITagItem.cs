// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ITagItem: an item of the host's tag filter: its title and key.

namespace Elnolin.Sdk.Interfaces
{
    public interface ITagItem
    {
        string Title { get; }

        long EntityKey { get; }
    }
}
