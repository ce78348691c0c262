// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// CustomCollectionView: a list view over media items, sorted by the given comparer and grouped by
// the group factory's description; isLiveSorting keeps the order while items change.

using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Data;
using Ellemex.MediaLibrary;

namespace Elnolin.Sdk.ViewModels
{
    public class CustomCollectionView : ListCollectionView
    {
        public CustomCollectionView(ObservableCollection<IUIMediaItem> items, DetailViewGroupFactory groupFactory, IComparer comparer, bool isLiveSorting)
            : base(items)
        {
            CustomSort = comparer;
            if (groupFactory != null)
            {
                GroupDescriptions.Add(groupFactory.CreateGroupDescription());
            }

            IsLiveSorting = isLiveSorting;
        }
    }
}
