/*
 * Contract for a tab: activation hooks plus a view of its entries.
 */
using System.ComponentModel;

namespace MiniHub.Views
{
    public interface ITabViewModel
    {
        void OnActivated();
        void OnDeactivated();
        ICollectionView TabEntries { get; }
    }
}
