/*
 * Backs a dialog for editing a given list of tracks. Tracks lazily builds one view model per track
 * id through the factory and caches it, selection is pushed to the cached view models, and the
 * Accept and Cancel commands only raise the matching events. On close, every cached track view
 * model is told that the view closed.
 */
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace MITETOR.MetaDataWPF.ViewModel
{
	public class EditSongViewModel : Utils.Client.Abstract.ViewModelBase, IEditSongViewModel
	{
		#region PROPERTIES
		private ICommand _acceptCommand;
		private ICommand _cancelCommand;
		private ObservableCollection<ITrackDataViewModel> _observableTracks;
		private IList<TrackData> _tracks;
		private IDictionary<string, ITrackDataViewModel> CachedTracks { get; set; }
		private IViewModelFactory ViewModelFactory { get; set; }

		public event Action AcceptButtonPressed;
		public event Action CancelButtonPressed;
		#endregion
		public EditSongViewModel(IViewModelFactory viewModelFactory, IList<TrackData> tracks)
		{
			ViewModelFactory = viewModelFactory;
			_tracks = tracks;
			_observableTracks = new ObservableCollection<ITrackDataViewModel>();
			CachedTracks = new Dictionary<string, ITrackDataViewModel>();
		}

		public override void ViewDidClose()
		{
			base.ViewDidClose();
			// Copies the values to a list before iterating. Only tracks already built by a read of
			// Tracks are in the cache.
			CachedTracks.Values.ToList().ForEach(trackData => { trackData.ViewDidClose(); });
		}

		#region PUBLIC PROPERTIES
		/// <summary>
		/// Each read adds view models only for ids not seen before, so repeated reads return the
		/// same collection with the same items. It passes true to the factory, where the disc
		/// editor passes false.
		/// </summary>
		public ObservableCollection<ITrackDataViewModel> Tracks
		{
			get
			{
				foreach (var track in _tracks)
				{
					if (!CachedTracks.ContainsKey(track.Id))
					{
						CachedTracks[track.Id] = ViewModelFactory.CreateTrackDataViewModel(track, true);
					}
					if (!_observableTracks.Contains(CachedTracks[track.Id]))
						_observableTracks.Add(CachedTracks[track.Id]);
				}
				return _observableTracks;
			}
		}

		/// <summary>
		/// Setting a track marks the cached entry with its id as selected and clears the rest; the
		/// getter always returns null.
		/// </summary>
		public TrackDataViewModel SelectedTrack
		{
			get { return null; }
			set
			{
				if (value == null)
					return;
				foreach (var trackId in CachedTracks.Keys)
				{
					if (trackId == value.TrackId)
					{
						CachedTracks[trackId].IsSelected = true;
						continue;
					}
					CachedTracks[trackId].IsSelected = false;
				}
			}
		}
		#endregion

		#region PUBLIC COMMANDS
		/// <summary>
		/// Closing the view here never raises CancelButtonPressed; only this command does.
		/// </summary>
		public ICommand CancelCommand
		{
			get
			{
				if (_cancelCommand == null)
				{
					_cancelCommand = new RelayCommand(param =>
					{
						if (CancelButtonPressed != null)
							CancelButtonPressed();
					});
				}
				return _cancelCommand;
			}
		}

		public ICommand AcceptCommand
		{
			get
			{
				if (_acceptCommand == null)
				{
					_acceptCommand = new RelayCommand(param =>
					{
						if (AcceptButtonPressed != null)
							AcceptButtonPressed();
					});
				}
				return _acceptCommand;
			}
		}
		#endregion
	}
}
