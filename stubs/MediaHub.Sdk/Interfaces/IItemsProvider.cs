// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IItemsProvider: a provider of items (e.g. sidebar items) that the host shows in a list.

using System.Collections;

namespace Elnolin.Sdk.Interfaces
{
    public interface IItemsProvider
    {
        IList Items { get; }
    }
}
