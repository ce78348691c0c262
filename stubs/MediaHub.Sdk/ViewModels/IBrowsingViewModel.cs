// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IBrowsingViewModel: marks a view model the host treats as a browsing view.

namespace Elnolin.Sdk.ViewModels
{
    public interface IBrowsingViewModel
    {
    }
}
