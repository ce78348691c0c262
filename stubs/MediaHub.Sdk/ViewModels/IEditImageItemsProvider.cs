// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IEditImageItemsProvider: a view model that gives the host's image editor the items to show
// (a collection view whose current item is the one to open) and how to open them.

using System.Collections;
using System.ComponentModel;

namespace Elnolin.Sdk.ViewModels
{
    public interface IEditImageItemsProvider
    {
        IEnumerable Items { get; }

        ImageEditMode ImageEditMode { get; }

        GroupDescription EffectiveGroupDescription { get; }
    }
}
