// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ITagItem: an item of the host's tag filter: its title and key, how many files carry it and
// which.

using System.Collections.Generic;

namespace Elnolin.Sdk.Interfaces
{
    public interface ITagItem
    {
        string Title { get; }

        long EntityKey { get; }

        int Occurrence { get; }

        IEnumerable<long> GetRelatedFiles(bool isReset);
    }
}
