// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IProgressInfoViewModel: the host's progress area (exported by the host); jobs add themselves
// while they run and remove themselves when they end.

namespace Elnolin.Sdk.ViewModels
{
    public interface IProgressInfoViewModel
    {
        void Add(IProgressInfo progressInfo);

        void Remove(IProgressInfo progressInfo);
    }
}
