// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ISearchViewModel: the host's search box: the text typed in it.

namespace Elnolin.Sdk.ViewModels
{
    public interface ISearchViewModel
    {
        string SearchQuery { get; set; }
    }
}
