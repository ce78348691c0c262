using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Ellemex.MediaLibrary;
using Elnolin.Sdk.ViewModels;

namespace MiniHub.ViewModels
{
    /// <summary>
    /// Browses the library's music, grouped by album (stacks). Selecting groups selects their songs;
    /// SwitchToDetailView opens the first selected group as the detail list.
    /// </summary>
    public abstract class MusicBrowsingViewModel : MainBrowsingViewModelBase
    {
        private IList<CollectionViewGroup> selectedGroups = new CollectionViewGroup[0];

        protected override IEnumerable<MediaKind> MediaKinds
        {
            get { yield return MediaKind.Music; }
        }

        public ICollectionView CurrentDetailCollectionView { get; protected set; }

        public IList<CollectionViewGroup> SelectedGroups
        {
            get { return selectedGroups; }
        }

        public void SetSelectedGroups(IEnumerable<CollectionViewGroup> groups)
        {
            selectedGroups = groups.ToList();
            ReportPropertyChanged("SelectedGroups");
            SetSelectedItems(selectedGroups.SelectMany(group => group.Items).OfType<IUIMediaItem>().ToList());
        }

        public void SwitchToDetailView()
        {
            var group = selectedGroups.FirstOrDefault();
            if (group == null)
            {
                return;
            }

            CurrentDetailCollectionView = new ListCollectionView(group.Items.OfType<IUIMediaItem>().ToList());
            ReportPropertyChanged("CurrentDetailCollectionView");
        }

        protected override ICollectionView CreateCollectionView(IList<IUIMediaItem> items)
        {
            var view = base.CreateCollectionView(items);
            view.GroupDescriptions.Add(new PropertyGroupDescription("Album"));
            return view;
        }
    }
}
