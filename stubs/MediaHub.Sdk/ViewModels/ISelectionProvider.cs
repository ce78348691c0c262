// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ISelectionProvider: a view model whose selection the commands created by the plug-ins'
// Func<ISelectionProvider, ICommand> exports work on (null: no selection): its items, the selected
// ones, how they are grouped and sorted, and a SelectionChanged event.

using System;
using System.Collections;
using System.ComponentModel;

namespace Elnolin.Sdk.ViewModels
{
    public interface ISelectionProvider
    {
        event EventHandler SelectionChanged;

        IEnumerable SelectedItems { get; }

        bool IsSingleSelection { get; }

        bool IsEmptySelection { get; }

        SelectionSource SelectionSource { get; }

        IEnumerable Items { get; }

        GroupDescription Description { get; }

        SortDescription? SortDescription { get; }
    }
}
