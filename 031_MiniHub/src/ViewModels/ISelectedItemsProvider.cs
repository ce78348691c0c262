using System.Collections.Generic;
using Ellemex.MediaLibrary;
using Elnolin.Sdk.ViewModels;

namespace MiniHub.ViewModels
{
    /// <summary>
    /// Extends ISelectionProvider with a read-only CanSingleSelect flag; SetSelectedItems takes the
    /// selection of the view's list.
    /// </summary>
    public interface ISelectedItemsProvider : ISelectionProvider
    {
        bool CanSingleSelect { get; }

        void SetSelectedItems(IList<IUIMediaItem> value);
    }
}
