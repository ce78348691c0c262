// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// MainBrowsingViewModelBase: a view that browses the local library's files of some media kinds.
// On activation it reads them (on the library thread) into CurrentCollectionView, made by
// CreateCollectionView; SearchQuery filters the view by name (UpdateFilter), and clearing it ends
// the search (OnSearchStopped). SetSelectedItems takes the selection of the view's list, which it
// provides as an ISelectionProvider (SelectionChanged fires on each).

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Ellemex.MediaLibrary;

namespace Elnolin.Sdk.ViewModels
{
    public abstract class MainBrowsingViewModelBase : MainViewModelBase, IBrowsingViewModel, ISearchViewModel, ISelectionProvider
    {
        private string searchQuery = string.Empty;
        private string mediaItemViewMode;
        private MediaItemGroupingMode mediaItemGroupingMode;
        private IList<IUIMediaItem> selectedItems = EmptyItemsList;
        private EventHandler selectionChanged;

        protected abstract IEnumerable<MediaKind> MediaKinds { get; }

        public ICollectionView CurrentCollectionView { get; private set; }

        public virtual ICollectionView ActiveCollectionView
        {
            get { return CurrentCollectionView; }
        }

        public IList<IUIMediaItem> SelectedItems
        {
            get { return selectedItems; }
        }

        public MediaItemGroupingMode MediaItemGroupingMode
        {
            get { return mediaItemGroupingMode; }
            set
            {
                if (mediaItemGroupingMode != value)
                {
                    mediaItemGroupingMode = value;
                    ReportPropertyChanged("MediaItemGroupingMode");
                }
            }
        }

        public string MediaItemViewMode
        {
            get { return mediaItemViewMode; }
            set
            {
                if (mediaItemViewMode != value)
                {
                    var oldValue = mediaItemViewMode;
                    mediaItemViewMode = value;
                    OnMediaItemViewModeChanged(oldValue, value);
                    ReportPropertyChanged("MediaItemViewMode");
                }
            }
        }

        public string SearchQuery
        {
            get { return searchQuery; }
            set
            {
                value = value ?? string.Empty;
                if (searchQuery != value)
                {
                    searchQuery = value;
                    ReportPropertyChanged("SearchQuery");
                    UpdateFilter();
                    if (searchQuery.Length == 0)
                    {
                        OnSearchStopped();
                    }
                }
            }
        }

        protected override LibraryAdapter LibraryAdapter
        {
            get { return MediaLibraries.LocalLibrary; }
        }

        public void SetSelectedItems(IList<IUIMediaItem> value)
        {
            selectedItems = value ?? EmptyItemsList;
            ReportPropertyChanged("SelectedItems");
            var handler = selectionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            var kinds = MediaKinds.ToList();
            LibraryAdapter.BeginInvoke(library =>
            {
                this.QueryStarted();
                try
                {
                    var items = library.Entities.File.Where(file => kinds.Contains(file.MediaKind))
                        .Select(file => (IUIMediaItem)new LibraryItemViewModel(file)).ToList();
                    BeginInvoke(() =>
                    {
                        CurrentCollectionView = CreateCollectionView(items);
                        UpdateFilter();
                        ReportPropertyChanged("CurrentCollectionView");
                        OnPopulationFinished();
                    });
                }
                finally
                {
                    this.QueryFinished();
                }
            });
        }

        protected virtual ICollectionView CreateCollectionView(IList<IUIMediaItem> items)
        {
            return new ListCollectionView((System.Collections.IList)items);
        }

        protected virtual void OnPopulationFinished()
        {
        }

        protected void UpdateFilter()
        {
            var view = ActiveCollectionView;
            if (view == null)
            {
                return;
            }

            var query = searchQuery;
            view.Filter = query.Length == 0 ? (Predicate<object>)null : item =>
            {
                var mediaItem = item as IMediaItem;
                return mediaItem != null && mediaItem.DisplayName != null &&
                       CultureInfo.CurrentCulture.CompareInfo.IndexOf(mediaItem.DisplayName, query, CompareOptions.IgnoreCase) >= 0;
            };
        }

        protected virtual void OnMediaItemViewModeChanged(string oldValue, string newValue)
        {
        }

        protected virtual void OnSearchStopped()
        {
        }

        event EventHandler ISelectionProvider.SelectionChanged
        {
            add { selectionChanged += value; }
            remove { selectionChanged -= value; }
        }

        IEnumerable ISelectionProvider.SelectedItems
        {
            get { return SelectedItems; }
        }

        bool ISelectionProvider.IsSingleSelection
        {
            get { return SelectedItems.Count == 1; }
        }

        bool ISelectionProvider.IsEmptySelection
        {
            get { return SelectedItems.Count == 0; }
        }

        SelectionSource ISelectionProvider.SelectionSource
        {
            get { return SelectionSource.Browsing; }
        }

        IEnumerable ISelectionProvider.Items
        {
            get { return ActiveCollectionView; }
        }

        GroupDescription ISelectionProvider.Description
        {
            get { return null; }
        }

        SortDescription? ISelectionProvider.SortDescription
        {
            get { return null; }
        }
    }
}
