/*
 * Shows the library's music as album groups and can drill into one album as a list of songs.
 * SetSelectedGroups records the picked groups and passes their songs on as the selected items.
 * SwitchToDetailView builds a sorted view over the first of those groups and changes the grouping
 * and view mode. OnActivated switches back to the album stacks whenever the view returns in song
 * mode.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Ellemex.MediaLibrary;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.ViewModels;

namespace MiniHub.ViewModels
{
    /// <summary>
    /// Browses the library's music, grouped by album: the album stacks (MediaItemViewMode
    /// MusicStack) first. Selecting groups selects their songs; SwitchToDetailView opens the first
    /// selected group as the list of its songs by name (SongBrowsing), until the view is shown again.
    /// </summary>
    [ExportViewModel(Elnolin.Sdk.ViewModels.ViewMode.MusicBrowsing)]
    public class MusicBrowsingViewModel : MainBrowsingViewModelBase, ISelectedItemsProvider
    {
        /// <summary>
        /// Starts as an empty array, so SwitchToDetailView finds no group before any selection.
        /// </summary>
        private IList<CollectionViewGroup> selectedGroups = new CollectionViewGroup[0];

        public MusicBrowsingViewModel()
        {
            MediaItemViewMode = MiniHubItemViewMode.MusicStack;
        }

        /// <summary>
        /// Only music is browsed here.
        /// </summary>
        protected override IEnumerable<MediaKind> MediaKinds
        {
            get { yield return MediaKind.Music; }
        }

        /// <summary>
        /// Set only by SwitchToDetailView; it is left in place when OnActivated switches back.
        /// </summary>
        public ICollectionView CurrentDetailCollectionView { get; protected set; }

        public IList<CollectionViewGroup> SelectedGroups
        {
            get { return selectedGroups; }
        }

        public void SetSelectedGroups(IEnumerable<CollectionViewGroup> groups)
        {
            // Copied with ToList, so later changes to the passed sequence do not reach this list.
            selectedGroups = groups.ToList();
            ReportPropertyChanged("SelectedGroups");
            // Every group's items are flattened into one selection, and items that are not
            // IUIMediaItem are dropped. For example, picking albums of 3 and 4 songs selects 7
            // items.
            SetSelectedItems(selectedGroups.SelectMany(group => group.Items).OfType<IUIMediaItem>().ToList());
        }

        public void SwitchToDetailView()
        {
            // Only the first selected group is opened; with none selected nothing changes.
            var group = selectedGroups.FirstOrDefault();
            if (group == null)
            {
                return;
            }

            // A new list over a copy of the group's songs, sorted by DisplayName and reported
            // before the grouping and view mode change.
            CurrentDetailCollectionView = new ListCollectionView(group.Items.OfType<IUIMediaItem>().ToList());
            CurrentDetailCollectionView.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
            ReportPropertyChanged("CurrentDetailCollectionView");
            MediaItemGroupingMode = MediaItemGroupingMode.SongAlphabetical;
            MediaItemViewMode = Elnolin.Sdk.ViewModels.ViewMode.SongBrowsing;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Leaving song mode resets the grouping to None as well, because song mode set
            // SongAlphabetical.
            if (MediaItemViewMode == Elnolin.Sdk.ViewModels.ViewMode.SongBrowsing)
            {
                MediaItemGroupingMode = MediaItemGroupingMode.None;
                MediaItemViewMode = MiniHubItemViewMode.MusicStack;
            }
        }

        protected override ICollectionView CreateCollectionView(IList<IUIMediaItem> items)
        {
            var view = base.CreateCollectionView(items);
            // Adds grouping by Album to the base view; these groups are the albums that are shown
            // as stacks and selected.
            view.GroupDescriptions.Add(new PropertyGroupDescription("Album"));
            return view;
        }

        bool ISelectedItemsProvider.CanSingleSelect
        {
            get { return true; }
        }
    }
}
