// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// MainViewModelBaseExtensions: a view model's library queries report their start and end here; the
// view model is loading (IsLoading) from the first start to the last end, and OnQueryFinished runs
// once the last one ends. Both may be called from the library thread.

namespace Elnolin.Sdk.ViewModels
{
    public static class MainViewModelBaseExtensions
    {
        public static void QueryStarted(this MainViewModelBase viewModel)
        {
            viewModel.BeginQuery();
        }

        public static void QueryFinished(this MainViewModelBase viewModel)
        {
            viewModel.EndQuery();
        }
    }
}
