/*
 * Feeds external playlists into the app as view-mode entries. ExternalPlaylistProvider listens to
 * an IPlaylistProvider and keeps a sorted collection of playlist view models. It exposes that
 * collection wrapped, so each playlist appears as a draggable ViewModeInfoExternalPlaylist.
 * Additions and removals are posted to the application dispatcher. The inner provider runs only
 * while the AreExternalPlaylistsVisible setting is on, and it starts or stops when that setting
 * changes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows.Threading;
using MiniHub.Views;
using Ellemex.Framework.Wpf;
using EvdaZa;
using Elnolin.Sdk.ExternalPlaylist;
using Elnolin.Sdk.ExternalPlaylist.PlaylistProvider;
using Elnolin.Sdk.Interfaces;
using Elnolin.Sdk.ViewModels;
using MiniHub.ViewModels;


namespace MiniHub.ViewModels
{


	public partial class ViewModeInfoExternalPlaylist : ViewModeInfo
	{
		private static long key;
		private ExternalPlaylistViewModel playlistItem;

		public override void OnActivated()
		{
			if (playlistItem != null)
			{
				playlistItem.OnActivated();
			}
		}

		private void playlistItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Name and count changes are posted to the dispatcher instead of being applied inline,
			// so UIName is rebuilt on the entry's own thread.
			if (e.PropertyName == "PlaylistName" || e.PropertyName == "Count")
			{
				Dispatcher.BeginInvoke(new Action(UpdateUIName));
			}
		}

		private void UpdateUIName()
		{
			// A playlist named Party with 12 items shows as "Party (12)".
			UIName = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", playlistItem.PlaylistName, playlistItem.Count);
			ReportPropertyChanged("UIName");
		}
	}



	public class ExternalPlaylistProvider : IItemsProvider, IDisposable
	{
		readonly ObservableWrappedCollection<IPlaylistViewModel, ViewModeInfo> items;
		/// <summary>
		/// Starts with an empty handler, so raising it never needs a null check. It forwards the
		/// inner provider's completion with this object as the sender.
		/// </summary>
		public event EventHandler<EventArgs> PlaylistUpdateCompleted = (s, e) => { };
		readonly Elnolin.Sdk.ExternalPlaylist.PlaylistProvider.IPlaylistProvider playlistProvider;
		readonly System.Collections.ObjectModel.ObservableCollection<IPlaylistViewModel> playlists = new System.Collections.ObjectModel.ObservableCollection<IPlaylistViewModel>();

		public ExternalPlaylistProvider(Elnolin.Sdk.ExternalPlaylist.PlaylistProvider.IPlaylistProvider playlistProvider)
		{
			if (playlistProvider == null)
			{
				throw new ArgumentNullException("playlistProvider");
			}
			playlistProvider.PlaylistAdded += playlistProvider_PlaylistAdded;
			playlistProvider.PlaylistRemoved += playlistProvider_PlaylistRemoved;
			playlistProvider.PlaylistUpdateCompleted += playlistProvider_PlaylistUpdateCompleted;
			// Handlers are attached before Initialize and Start, so events raised while starting
			// already reach this object.
			playlistProvider.Initialize(EllemexApplication.Current.Dispatcher);
			Properties.Settings.Default.PropertyChanged += settings_PropertyChanged;
			this.playlistProvider = playlistProvider;
			this.items = new ObservableWrappedCollection<IPlaylistViewModel, ViewModeInfo>(playlists, playlistItem => new ViewModeInfoExternalPlaylist(playlistItem as ExternalPlaylistViewModel) { IsDragSource = true });
			if (Properties.Settings.Default.AreExternalPlaylistsVisible)
			{
				playlistProvider.Start();
			}
		}

		void playlistProvider_PlaylistUpdateCompleted(object sender, System.EventArgs e)
		{
			PlaylistUpdateCompleted(this, e);
		}

		public System.Collections.IList Items
		{
			get { return items; }
		}

		private void settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("AreExternalPlaylistsVisible"))
			{
				if (Properties.Settings.Default.AreExternalPlaylistsVisible)
				{
					playlistProvider.Start();
				}
				else
				{
					playlistProvider.Stop();
				}
			}
		}

		void playlistProvider_PlaylistRemoved(object sender, PlaylistChangedEventArgs e)
		{
			System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => { playlists.Remove(e.Playlist); }));
		}

		void playlistProvider_PlaylistAdded(object sender, PlaylistChangedEventArgs e)
		{
			System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(delegate
				{
					// Make sure we keep things sorted while adding new playlist
					// Auto playlists should be kept above other playlists
					int insertIndex = this.playlists.Count(list =>
						{
							// Because playlists is kept sorted, counting the entries that belong
							// before the new one gives its insert position. Auto playlists rank
							// above ordinary ones; otherwise names compare by current culture, and
							// ties go after existing entries. With Auto A, Auto C, B, D: a new
							// ordinary C counts 3 and lands between B and D, while a new auto B
							// counts 1.
							var iExternalPlaylist = list as IExternalPlaylistViewModel;
							var iPlaylistViewModel = e.Playlist as IExternalPlaylistViewModel;
							if (iExternalPlaylist != null && iPlaylistViewModel != null)
							{
								if (!iExternalPlaylist.IsAutoPlaylist && iPlaylistViewModel.IsAutoPlaylist)
								{
									return false;
								}
								if (iExternalPlaylist.IsAutoPlaylist && !iPlaylistViewModel.IsAutoPlaylist)
								{
									return true;
								}
							}
							// Reached when either side is not an external playlist or both share
							// the same auto state.
							return (
								string.Compare(list.PlaylistName, e.Playlist.PlaylistName, System.StringComparison.CurrentCulture) <=
								0);
						});
					this.playlists.Insert(insertIndex, e.Playlist);
				}));
		}


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Properties.Settings.Default.PropertyChanged -= settings_PropertyChanged;
				// The provider passed to the constructor is disposed along with this object.
				this.playlistProvider.Dispose();
			}
		}
	}
}
