// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// Locator: finds view models by view mode: Instance.ViewModels[viewMode] is the view model exported
// under that view mode (ExportViewModelAttribute), null when none is.

namespace Elnolin.Sdk.ViewModels
{
    public sealed class Locator
    {
        private static readonly Locator instance = new Locator();

        private Locator()
        {
            ViewModels = new ViewModelTable();
        }

        public static Locator Instance
        {
            get { return instance; }
        }

        public ViewModelTable ViewModels { get; private set; }

        public sealed class ViewModelTable
        {
            public object this[string viewMode]
            {
                get { return CompositionHelper.Default.Container.GetExportedValueOrDefault<ViewModelBase>(viewMode); }
            }
        }
    }
}
