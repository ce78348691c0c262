using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Data;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.MediaLibrary.Helper;
using Ellemex.MediaLibrary;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.ExternalPlaylist;
using Elnolin.Sdk.ViewModels;

namespace MiniHub.ViewModels
{
	/// <summary>
	/// The tracks of an iTunes or Windows Media Player playlist (the ItemContext, an
	/// ExternalPlaylistViewModel), in the playlist's order, as the playlist reads them when its entry
	/// is opened. A track whose file the local library holds is listed as that library item, so it is
	/// picked and added like the items of the other lists; a track the library does not hold is
	/// listed as it is and cannot be picked.
	/// </summary>
	[ExportViewModel(MiniHubViewModel.ExternalPlaylist)]
	public class ExternalPlaylistBrowsingViewModel : MainViewModelBase, ISelectedItemsProvider
	{
		private IList<IUIMediaItem> selectedItems = EmptyItemsList;

		public event EventHandler SelectionChanged;

		public ICollectionView CurrentCollectionView { get; private set; }

		protected override LibraryAdapter LibraryAdapter
		{
			get { return MediaLibraries.LocalLibrary; }
		}

		public void SetSelectedItems(IList<IUIMediaItem> value)
		{
			selectedItems = value ?? EmptyItemsList;
			var handler = SelectionChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		protected override void OnItemContextChanged(object oldValue, object newValue)
		{
			var oldPlaylist = oldValue as ExternalPlaylistViewModel;
			if (oldPlaylist != null)
			{
				oldPlaylist.PropertyChanged -= Playlist_PropertyChanged;
			}

			var playlist = newValue as ExternalPlaylistViewModel;
			if (playlist != null)
			{
				playlist.PropertyChanged += Playlist_PropertyChanged;
				ShowTracks(playlist);
			}
		}

		/// <summary>
		/// Tracks are reported on the playlist's reading thread.
		/// </summary>
		private void Playlist_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Tracks")
			{
				ShowTracks((ExternalPlaylistViewModel)sender);
			}
		}

		private void ShowTracks(ExternalPlaylistViewModel playlist)
		{
			var tracks = playlist.Tracks;
			LibraryAdapter.BeginInvoke(mediaLibrary =>
			{
				var items = tracks.Select(track => ItemOf(mediaLibrary, track)).ToList();
				// A playlist left while its tracks were matched shows nothing of them.
				Dispatcher.BeginInvoke(new Action(() =>
				{
					if (ItemContext == playlist)
					{
						CurrentCollectionView = CollectionViewSource.GetDefaultView(items);
						ReportPropertyChanged("CurrentCollectionView");
					}
				}));
			});
		}

		/// <summary>
		/// The library item of the track's file, found as the library files it: drive, folder, name.
		/// </summary>
		private static object ItemOf(MediaLibrary mediaLibrary, ExternalPlaylistTrack track)
		{
			Uri uri;
			if (!Uri.TryCreate(track.Location ?? string.Empty, UriKind.Absolute, out uri) || !uri.IsFile)
			{
				return track;
			}

			var drive = mediaLibrary.FindConnectedDrive(LibraryPathHelper.GetDriveNamePart(uri));
			var folder = drive == null ? null : drive.GetFolder(LibraryPathHelper.GetFolderNamePart(drive.DriveName, new Uri(Path.GetDirectoryName(uri.LocalPath))));
			var file = folder == null ? null : folder.GetFile(uri);
			return file == null ? (object)track : new LibraryItemViewModel(file);
		}

		bool ISelectedItemsProvider.CanSingleSelect
		{
			get { return true; }
		}

		IEnumerable ISelectionProvider.SelectedItems
		{
			get { return selectedItems; }
		}

		bool ISelectionProvider.IsSingleSelection
		{
			get { return selectedItems.Count == 1; }
		}

		bool ISelectionProvider.IsEmptySelection
		{
			get { return selectedItems.Count == 0; }
		}

		SelectionSource ISelectionProvider.SelectionSource
		{
			get { return SelectionSource.Browsing; }
		}

		IEnumerable ISelectionProvider.Items
		{
			get { return CurrentCollectionView; }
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
