// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IStackDetailView: a view with an overview (stacks) and a detail level; GoToOverview goes back up.

namespace Elnolin.Sdk.ViewModels
{
    public interface IStackDetailView
    {
        void GoToOverview();
    }
}
