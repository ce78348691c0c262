// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ViewModelProxy: stands for the view model exported under a view mode (ExportViewModelAttribute)
// without creating it; a sidebar category opens it through the host's IMainViewModel.

namespace Elnolin.Sdk.ViewModels
{
    public class ViewModelProxy
    {
        public ViewModelProxy(string viewMode)
        {
            ViewMode = viewMode;
        }

        public string ViewMode { get; private set; }
    }
}
