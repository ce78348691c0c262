// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IMediaInfoViewModel: the host's info panel of the selected items (exported by the host): renames
// an item, and starts giving the items a tag.

using System.Collections.Generic;
using System.Windows.Input;
using Ellemex.MediaLibrary;

namespace Elnolin.Sdk.ViewModels
{
    public interface IMediaInfoViewModel
    {
        ICommand RenameItemCommand { get; }

        void StartEditingTagName(IList<IUIMediaItem> items);
    }
}
