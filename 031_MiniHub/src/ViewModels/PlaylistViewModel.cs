/*
 * Loads one playlist's items from the local media library and shows them in a sorted collection
 * view for a browsing screen. UpdateQuery runs PlaylistQuery on the library adapter, then moves to
 * the dispatcher to replace Items and rebuild CurrentCollectionView, whose sort depends on the
 * current playlist's type and sort mode. It runs when the item context changes, and the settings
 * wrapper is given it as a callback. While the view model is active, external library updates
 * rerun the query, but Items is replaced only when the result differs. Selection comes in through
 * SetSelectedItems, Create builds drag data, and the zoom properties turn on when any picture or
 * video is present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using EvdaZa;
using Ellemex.MediaLibrary;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.Resources;
using Elnolin.Sdk.ViewModels;
using Ellemex.Framework.SmmContracts;
using MiniHub.Helper;
using MiniHub.Views;

namespace MiniHub.ViewModels
{
	[ExportViewModel("MainViewMode.PlaylistEdit")]
	[ExportViewModel("MainViewMode.PhotoVideoAlbum")]
	public partial class PlaylistViewModel : MainViewModelBase, IBrowsingViewModel, ISelectedItemsProvider, ISelectionProvider, IDragDataProvider, IBrowsingExtension
	{
		/// <summary>
		/// Starts as EmptyItemsList, and SetSelectedItems turns null back into it, so the selection
		/// getters can call Count and FirstOrDefault without a null check.
		/// </summary>
		private IList<IUIMediaItem> selectedItems = EmptyItemsList;
		private CoreSettingsWrapper coreSettings;
		private MediaItemDisplayMode mediaItemDisplayMode;

		protected PlaylistViewModel()
		{
			// UpdateQuery is passed in as a callback, so the wrapper can rerun the playlist query.
			coreSettings = new CoreSettingsWrapper(UpdateQuery);
		}


		protected override void OnItemContextChanged(object oldValue, object newValue)
		{
			// CurrentPlaylist must be set before UpdateQuery, because CreateCollectionView reads
			// it to choose the sort for the new playlist.
			CurrentPlaylist = (Playlist)ItemContext;
			UpdateQuery();
		}

		/// <summary>
		/// Per instance, so the sort chosen in CreateCollectionView follows this view model's own
		/// playlist.
		/// </summary>
		private Playlist CurrentPlaylist { get; set; }

		public override string SearchEmptyText
		{
			get { return Strings.IDS_MEDIAITEM_SEARCHEMPTY; }
		}

		protected override string ContentType
		{
			get
			{
				// Any mode other than PhotoVideoAlbum, including PlaylistEdit, counts as music.
				return ViewMode == "MainViewMode.PhotoVideoAlbum" ?
					"ContentType.ImageVideo" :
					"ContentType.Music";
			}
		}

		public IEnumerable<IMediaItem> Items { get; private set; }

		public ICollectionView CurrentCollectionView { get; private set; }

		public IList<IUIMediaItem> SelectedItems 
		{ 
			get { return selectedItems; } 
		}

		[PropertyDependency("SelectedItems")]
		public IUIMediaItem SelectedItem
		{
			get { return selectedItems.FirstOrDefault(); }
		}

		[PropertyDependency("SelectedItems")]
		public bool IsSingleSelection
		{
			get { return selectedItems.Count == 1; }
		}

		[PropertyDependency("SelectedItems")]
		public bool IsEmptySelection
		{
			get { return selectedItems.Count == 0; }
		}

		public void SetSelectedItems(IList<IUIMediaItem> value)
		{
			selectedItems = value ?? EmptyItemsList;
			ReportPropertyChanged("SelectedItems");
			// Raised after the property notification; the backing event starts with a no-op
			// handler, so invoking it never meets null.
			selectionChanged(this, EventArgs.Empty);
		}

		protected override Ellemex.Framework.MediaLibrary.LibraryAdapter LibraryAdapter
		{
			get { return MediaLibraries.LocalLibrary; }
		}

		public override string Title
		{
			get { return string.Empty; }
		}

		public override bool IsBrowsingView
		{
			get { return true; }
		}

		private void UpdateQuery()
		{
			// The query runs through the library adapter, and ToList materialises it there, so the
			// dispatcher callback only receives a finished list.
			LibraryAdapter.BeginInvoke((medialibrary) =>
			{
				try
				{
					// Paired with QueryFinished in the finally block, which runs once the list is
					// built and the UI update is queued, not after the view is rebuilt.
					MainViewModelBaseExtensions.QueryStarted(this);
					var items = PlaylistQuery(medialibrary).ToList();
					Dispatcher.BeginInvoke(new Action(() =>
					{
						// Items must be replaced first, because CreateCollectionView builds its
						// view from Items.
						Items = items;
						ReportPropertyChanged("Items");
						CreateCollectionView();
					}));
				}
				finally
				{
					MainViewModelBaseExtensions.QueryFinished(this);
				}
			});
		}

		private void CreateCollectionView()
		{
			// Each query yields a new list, so WPF hands back a fresh default view for it, and the
			// sort descriptions added below do not pile up from earlier runs.
			var collectionView = (ListCollectionView) CollectionViewSource.GetDefaultView(Items);
			if (CurrentPlaylist != null)
			{
				if (CurrentPlaylist.PlaylistType == PlaylistType.Playing)
				{
					// The setting key is the fixed prefix joined to the playlist name: a playlist
					// named X reads "Main.MusicPlaylistViewX".
					var viewSetting = MiniHubViewSettingsHelper.Instance.DetailViewSettings["Main.MusicPlaylistView" + CurrentPlaylist.Name];
					var primarySorting = SortDescriptionsHelper.CreateSortDescriptionsByViewSetting(viewSetting);
					var secondarySorting = new SortDescriptionCollection
					                       	{
					                       		new SortDescription("Position", ListSortDirection.Ascending)
					                       	};
					// The comparer takes an empty first collection, the stored column sort as
					// primary, and Position as the tie-breaker.
					collectionView.CustomSort = new MusicCustomSort(new SortDescriptionCollection(), primarySorting, secondarySorting);
				}
				else
				{
					// A SortingMode value outside the four cases falls to default, and the view
					// keeps the order in which the query returned the items.
					switch ((PlaylistSortMode)CurrentPlaylist.SortingMode)
					{
						case PlaylistSortMode.CreationTime:
							collectionView.SortDescriptions.Add(new SortDescription("ItemCreationTime", ListSortDirection.Ascending));
							break;
						case PlaylistSortMode.InternalFirst:
							// Sorts by MediaKind first, then by FileName within each kind.
							collectionView.SortDescriptions.Add(new SortDescription("MediaKind", ListSortDirection.Ascending));
							collectionView.SortDescriptions.Add(new SortDescription("FileName", ListSortDirection.Ascending));
							break;
						case PlaylistSortMode.Alphabetical:
							// Raw File name is used, to be able to distinguish for example:
							// MyVideo.avi & MyVideo.mp4. The view does display
							// translated names.
							collectionView.SortDescriptions.Add(new SortDescription("FileName", ListSortDirection.Ascending));
							break;
						case PlaylistSortMode.CustomUser:
							collectionView.SortDescriptions.Add(new SortDescription("Position", ListSortDirection.Ascending));
							break;
						default:
							break;
					}
				}
			}

			// Published even when CurrentPlaylist is null; the view is then left unsorted.
			CurrentCollectionView = collectionView;
			ReportPropertyChanged("CurrentCollectionView");
		}

		protected override void OnActivated()
		{
			// The handler is removed in OnDeactivated, so an inactive view model does not requery
			// on library updates.
			SmmNotificationHandler.Instance.ExternalMediaLibraryUpdate += ExternalMediaLibraryUpdateReceived;
		}

		protected override void OnDeactivated()
		{
			SmmNotificationHandler.Instance.ExternalMediaLibraryUpdate -= ExternalMediaLibraryUpdateReceived;
		}

		private void ExternalMediaLibraryUpdateReceived(object sender, EventArgs e)
		{
			LibraryAdapter.BeginInvoke(medialibrary =>
			{
				var items = PlaylistQuery(medialibrary).ToList();
				// SequenceEqual compares the items one by one with Equals, so an update that
				// leaves this playlist's items and their order unchanged does not rebuild the view
				// or reset its sort.
				if (Items == null || !items.SequenceEqual(Items))
				{
					Dispatcher.BeginInvoke((Action)(() =>
					{
						Items = items;
						ReportPropertyChanged("Items");
						CreateCollectionView();
					}));
				}
			});
		}

		/// <summary>
		/// A ViewModeInfo among the dragged items stands for the whole playlist. Then Items is used
		/// if it is loaded; otherwise the playlist is queried through the adapter. Each item adds
		/// its local path to the file drop list, and LibraryItemViewModel items also add their
		/// FileKey.
		/// </summary>
		public DataObject Create(IList items)
		{
			var dataObject = new DataObject();
			var fileDropList = new System.Collections.Specialized.StringCollection();
			var fileKeyList = new FileKeyList();
			var sourceItems = items.OfType<IMediaItem>();
			if (items.OfType<ViewModeInfo>().FirstOrDefault() != null)
			{
				if (Items == null)
				{
					LibraryAdapter.Invoke(medialibrary => sourceItems = PlaylistQuery(medialibrary).ToList(), DispatcherPriority.Normal);
				}
				else
				{
					sourceItems = Items;
				}
			}

			foreach (IMediaItem item in sourceItems)
			{
				var path = item.Uri.LocalPath;
				fileDropList.Add(path);
				var uItem = item as LibraryItemViewModel;
				if (uItem != null)
				{
					fileKeyList.Add(uItem.FileKey);
				}
			}

			//Add Copyfile.
			if (!fileKeyList.Empty)
			{
				// Each format is set only when it has entries, so dragging nothing gives a
				// DataObject with no data.
				dataObject.SetData(fileKeyList);
			}

			//Add Dragfile
			if (fileDropList.Count > 0)
			{
				dataObject.SetFileDropList(fileDropList);
			}

			return dataObject;
		}

		#region ISelectedItemsProvider Members

		bool ISelectedItemsProvider.CanSingleSelect
		{
			get { return true; }
		}

		#endregion

		#region ISelectionProvider Members

		IEnumerable ISelectionProvider.SelectedItems
		{
			get { return SelectedItems; }
		}

		bool ISelectionProvider.IsSingleSelection
		{
			get { return IsSingleSelection; }
		}

		bool ISelectionProvider.IsEmptySelection
		{
			get { return IsEmptySelection; }
		}

		SelectionSource ISelectionProvider.SelectionSource
		{
			get { return SelectionSource.Browsing; }
		}

		IEnumerable ISelectionProvider.Items
		{
			get { return Items; }
		}

		GroupDescription ISelectionProvider.Description
		{
			// No grouping or sort is reported to selection consumers, even when
			// CurrentCollectionView is sorted.
			get { return null; }
		}

		SortDescription? ISelectionProvider.SortDescription
		{
			get { return null; }
		}

		/// <summary>
		/// The private event backs the explicit interface event, so SetSelectedItems can raise it
		/// directly.
		/// </summary>
		private event EventHandler selectionChanged = delegate { };
		event EventHandler ISelectionProvider.SelectionChanged
		{
			add { selectionChanged += value; }
			remove { selectionChanged -= value; }
		}

		#endregion

		#region IBrowsingExtension - Zoom Members

		[PropertyDependency("Items")]
		public virtual bool CanZoom
		{
			get
			{
				// False while Items is null, before the first query completes. Each of these four
				// properties depends on Items, so they are re-evaluated whenever Items is reported
				// changed.
				return Items != null ? Items.Any(item => item.MediaKind == MediaKind.Picture || item.MediaKind == MediaKind.Video) : false;
			}
		}

		[PropertyDependency("Items")]
		public virtual bool IsZoomVisible
		{
			get
			{
				return Items != null ? Items.Any(item => item.MediaKind == MediaKind.Picture || item.MediaKind == MediaKind.Video) : false;
			}
		}

		[PropertyDependency("Items")]
		public virtual bool CanChangeMediaItemDisplayMode
		{
			get
			{
				return Items != null ? Items.Any(item => item.MediaKind == MediaKind.Picture || item.MediaKind == MediaKind.Video) : false;
			}
		}

		[PropertyDependency("Items")]
		public virtual bool IsMediaItemDisplayModesSelectorVisible
		{
			get
			{
				return Items != null ? Items.Any(item => item.MediaKind == MediaKind.Picture || item.MediaKind == MediaKind.Video) : false;
			}
		}

		public virtual MediaItemDisplayMode MediaItemDisplayMode
		{
			get { return mediaItemDisplayMode; }
			set
			{
				// Notifies only on a real change, so setting the same mode raises no event.
				if (value != mediaItemDisplayMode)
				{
					mediaItemDisplayMode = value;
					ReportPropertyChanged("MediaItemDisplayMode");
				}
			}
		}

		#endregion
	}
}
