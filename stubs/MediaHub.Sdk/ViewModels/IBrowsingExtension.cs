// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IBrowsingExtension: marks a view model the host treats as a browsing view with zoom and display-mode options.

namespace Elnolin.Sdk.ViewModels
{
    public interface IBrowsingExtension
    {
    }
}
