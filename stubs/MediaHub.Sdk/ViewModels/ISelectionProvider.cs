// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ISelectionProvider: a view model whose selection the commands created by the plug-ins'
// Func<ISelectionProvider, ICommand> exports work on (null: no selection).

namespace Elnolin.Sdk.ViewModels
{
    public interface ISelectionProvider
    {
    }
}
