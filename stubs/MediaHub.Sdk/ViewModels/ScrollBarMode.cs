// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ScrollBarMode: the scroll bar the browsing views use (a user setting).

namespace Elnolin.Sdk.ViewModels
{
    public enum ScrollBarMode
    {
        Default
    }
}
