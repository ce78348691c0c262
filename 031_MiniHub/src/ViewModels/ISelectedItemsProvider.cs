using Elnolin.Sdk.ViewModels;

namespace MiniHub.ViewModels
{
    /// <summary>
    /// Extends ISelectionProvider with a read-only CanSingleSelect flag.
    /// </summary>
    public interface ISelectedItemsProvider : ISelectionProvider
    {
        bool CanSingleSelect { get; }
    }
}
