/*
 * Music search results view model, exported for ContentType.Music searches and as the
 * MainViewMode.MusicSearch view. A search request copies the sender's query, marks the stack as
 * HideSelection and switches to this view. Results are shown through a separate detail view, built
 * from a snapshot of CurrentCollectionView and sorted by track number then display name. It is
 * built on activation, or when a query finishes if activation came too early. SearchStackControl
 * goes to GoBack when an active search stops and back to None on deactivation.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Win32;
using MiniHub.Helper;
using MiniHub.Properties;
using Ellemex;
using Ellemex.Framework.MediaLibrary;
using Ellemex.MediaLibrary;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.ViewModels;
using File = Ellemex.Framework.MediaLibrary.File;

namespace MiniHub.ViewModels
{
    [Export("ContentType.Music", typeof(ISearchResultViewModel))]
    [ExportViewModel("MainViewMode.MusicSearch")]
    public class MusicSearchViewModel : MusicBrowsingViewModel, ISearchResultViewModel
    {
        SearchStackControl searchStackControl;

        /// <summary>
        /// The view mode and grouping are set through BeginInvoke rather than directly during
        /// construction.
        /// </summary>
        MusicSearchViewModel()
        {
            BeginInvoke(() => {
                this.MediaItemViewMode = MiniHubItemViewMode.Music;
                this.MediaItemGroupingMode = MediaItemGroupingMode.None;
            });
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            CurrentDetailCollectionView = BuildCurrentDetailCollectionView();

            UpdateFilter();

            ReportPropertyChanged("CurrentDetailCollectionView");
        }

        /// <summary>
        /// Covers activation that happened while loading, when the build returned null; an existing
        /// view is not rebuilt.
        /// </summary>
        protected override void OnQueryFinished()
        {
            base.OnQueryFinished();

            if (CurrentDetailCollectionView == null && IsActive)
            {
                CurrentDetailCollectionView = BuildCurrentDetailCollectionView();

                UpdateFilter();

                ReportPropertyChanged("CurrentDetailCollectionView");
            }
        }

        /// <summary>
        /// Left empty, so a change of view mode triggers nothing extra here.
        /// </summary>
        protected override void OnMediaItemViewModeChanged(string oldValue, string newValue)
        {
        }

        protected override void OnSearchStopped()
        {
            // GoBack is set only when a search had been started; from None it stays None.
            if (this.SearchStackControl != SearchStackControl.None)
            {
                this.SearchStackControl = SearchStackControl.GoBack;
            }

            base.OnSearchStopped();
        }

        #region ISearchViewModel

        public void BeginHandleSearchRequest(ISearchViewModel sender)
        {
            BeginInvoke(
                () => {
                    this.SearchStackControl = SearchStackControl.HideSelection;
                    this.SearchQuery = sender.SearchQuery;

                    // The sender's query is cleared only if the switch succeeded, so on failure
                    // the text stays where it was typed.
                    if (this.MainView.TrySelectView("MainViewMode.MusicSearch"))
                    {
                        sender.SearchQuery = string.Empty;
                    }
                });
        }

        #endregion

        public SearchStackControl SearchStackControl
        { 
            get { return searchStackControl; }
            set 
            {
                if (value != searchStackControl)
                {
                    searchStackControl = value;
                    ReportPropertyChanged("SearchStackControl");
                }
            }
        }

        protected override void OnDeactivated()
        {
            this.SearchStackControl = SearchStackControl.None;
            this.SearchQuery = string.Empty;

            base.OnDeactivated();
        }

        ICollectionView BuildCurrentDetailCollectionView()
        {

            // Returns null while loading; OnQueryFinished then builds the view.
            if (CurrentCollectionView == null || IsLoading)
            {
                return null;
            }

            // The items are copied into a new ObservableCollection, so later changes to
            // CurrentCollectionView appear only after a rebuild.
            var results = CurrentCollectionView.SourceCollection.OfType<IUIMediaItem>();

            var sorter = new SortDescriptionCollection();
            sorter.Add(new SortDescription("TrackNumber", ListSortDirection.Ascending));
            sorter.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
            // Tracks (2, "B"), (1, "Z"), (1, "A") sort to (1, "A"), (1, "Z"), (2, "B").
            var itemComparer = new MusicCustomSort(new SortDescriptionCollection(), null, sorter);

            var collectionView = new CustomCollectionView(new ObservableCollection<IUIMediaItem>(results), new DetailViewGroupFactory(itemComparer), itemComparer, false);

            return collectionView;
        }

        public override ICollectionView ActiveCollectionView
        {
            get { return CurrentDetailCollectionView; }
        }
    }
}
