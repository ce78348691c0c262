// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ISearchResultViewModel: a view that shows search results, exported under its content type
// ("ContentType.Music" ...); the search box hands it each search request.

namespace Elnolin.Sdk.ViewModels
{
    public interface ISearchResultViewModel
    {
        void BeginHandleSearchRequest(ISearchViewModel sender);
    }
}
