/*
 * Drives image and video search results. A search request from another view model is copied in on
 * the dispatcher and the image-search view is selected; when population finishes, the item count
 * and the loaded flag are set. SearchStackControl and IsCollectionViewLoaded are the bindable
 * states, and each raises change notification only when its value actually changes. Stopping a
 * search or deactivating the view resets them, and deactivation also clears the query.
 */
using System.ComponentModel.Composition;
using System.Linq;
using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.ViewModels;
using MiniHub.Views;

namespace MiniHub.ViewModels
{
	[Export("ContentType.ImageVideo", typeof(ISearchResultViewModel))]
	[ExportViewModel(Elnolin.Sdk.ViewModels.ViewMode.ImageSearch)]
	public class ImageVideoSearchViewModel : ImageVideoBrowsingViewModel, ISearchResultViewModel
	{
		private bool isCollectionViewLoaded;
		private SearchStackControl searchStackControl;

		public bool IsCollectionViewLoaded
		{
			get
			{
				return isCollectionViewLoaded;
			}
			set
			{
				if (isCollectionViewLoaded != value)
				{
					isCollectionViewLoaded = value;
					ReportPropertyChanged("IsCollectionViewLoaded");
				}
			}
		}

		public ImageVideoSearchViewModel()
		{
		}

		protected override void OnCollectionViewCollectionChanged()
		{
			base.OnCollectionViewCollectionChanged();
		}

		protected override void OnCollectionViewChanged(Elnolin.Sdk.GroupingList.GroupingCollectionView newValue)
		{
			OnCollectionViewCollectionChanged();
		}

		protected override void OnPopulationFinished()
		{
			base.OnPopulationFinished();
			// Counts items across every group, so groups of 3 and 5 items give ItemsCount 8.
			ItemsCount = CollectionView.Groups.Sum(group => group.Items.Count);
			// A population run with an empty query leaves the view marked as not loaded.
			IsCollectionViewLoaded = !string.IsNullOrEmpty(SearchQuery);
		}

		protected override void OnSearchStopped()
		{
			IsCollectionViewLoaded = false;
			// Requests GoBack only while a stack state is active, so a reset None stays None.
			if (SearchStackControl != SearchStackControl.None)
			{
				this.SearchStackControl = SearchStackControl.GoBack;
			}
			
			base.OnSearchStopped();
		}

		public void BeginHandleSearchRequest(ISearchViewModel sender)
		{
			BeginInvoke(() =>
				            {
					            this.SearchStackControl = SearchStackControl.HideSelection;
					            SearchQuery = sender.SearchQuery;
					            if (MainView.TrySelectView(Elnolin.Sdk.ViewModels.ViewMode.ImageSearch))
					            {
						            // The sender's query is cleared only when the view switch
						            // succeeded, so a failed switch keeps the user's text.
						            sender.SearchQuery = string.Empty;
					            }
				            });
		}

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
			SearchStackControl = SearchStackControl.None;
			SearchQuery = string.Empty;

			base.OnDeactivated();
		}
	}

}
