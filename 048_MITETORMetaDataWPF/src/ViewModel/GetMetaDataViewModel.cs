/*
 * Backs the dialog shown while metadata is looked up for a list of tracks. Tracks arrive at
 * construction or later through AddTrack, and per-track status text arrives through
 * UpdateTrackStatus. Both methods queue their work onto MainThread, so they can be called from the
 * thread pool thread on which ViewDidLoad raises DialogWasShown. Per-track view models live in a
 * cache keyed by id and are shown through one observable collection. Enabling the accept button
 * hides the progress indicator, and closing the view without Accept or Cancel raises
 * CancelButtonPressed.
 */
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.NotificationCenter.Interfaces;
using MITETOR.Utils.Client.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace MITETOR.MetaDataWPF.ViewModel 
{
	public class GetMetaDataViewModel : Utils.Client.Abstract.ViewModelBase, IGetMetaDataViewModel, INotifier
	{
		#region CONSTANTS
		/// <summary>
		/// Returned as NotifierId to identify this object to the notification center.
		/// </summary>
		private static readonly string NOTIFIER_ID = "MITETOR.MetaDataWPF.ViewModel.GetMetaDataViewModel";
		#endregion
		#region PROPERTIES
		private IDictionary<string, ITrackDataViewModel> CachedTracks { get; set; }
		private ICommand _acceptCommand;
		private ICommand _cancelCommand;
		private IList<TrackData> _tracks;
		private string _status;
		private bool _acceptButtonEnabled;
		private bool _viewEnabled;
		private bool _editingEnabled;
		private IViewModelFactory ViewModelFactory { get; set; }
		private bool _buttonWasPressed;
		private INotificationCenter _notificationCenter;
		private Visibility _progressVisibility;
		private ObservableCollection<ITrackDataViewModel> _observableTracks;
		#endregion

		public GetMetaDataViewModel(IViewModelFactory viewModelFactory, IList<TrackData> tracks, INotificationCenter notificationCenter)
		{
			_observableTracks = new ObservableCollection<ITrackDataViewModel>();
			_tracks = tracks;
			_buttonWasPressed = false;
			Status = string.Empty;
			ViewModelFactory = viewModelFactory;
			CachedTracks = new Dictionary<string, ITrackDataViewModel>();
			ViewEnabled = true;
			AcceptButtonEnabled = true;
			EditingEnabled = true;
			NotificationCenter = notificationCenter;
            _progressVisibility = Visibility.Visible;
		}

		#region INOTIFIER
        /// <summary>
        /// Reads and writes go through the NotificationCenter SafeGet and SafeSet helpers rather
        /// than using the field directly.
        /// </summary>
        public INotificationCenter NotificationCenter { get { return Utils.Client.NotificationCenter.NotificationCenter.SafeGet(_notificationCenter); } set { Utils.Client.NotificationCenter.NotificationCenter.SafeSet(ref _notificationCenter, value); } }
		public string NotifierId { get { return NOTIFIER_ID; } }
		#endregion

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			// DialogWasShown runs on a thread pool thread after load, so its handler does not hold
			// up the UI thread and must not touch UI objects directly.
			ThreadPool.QueueUserWorkItem(x =>
			{
				if (DialogWasShown != null)
				{
					DialogWasShown();
				}
			});
		}
		public override void ViewDidClose()
		{
			base.ViewDidClose();
			CachedTracks.Values.ToList().ForEach(trackData => { trackData.ViewDidClose(); });

			// A close with no Accept or Cancel press counts as a cancel.
			if(!_buttonWasPressed)
				if(CancelButtonPressed != null)
					CancelButtonPressed();
		}

		/// <summary>
		/// Queued to MainThread at normal priority so callers on any thread can add tracks. A track
		/// whose id is already cached reuses that view model, and the view model is appended
		/// without checking whether it is already listed.
		/// </summary>
		public void AddTrack(Data.TrackData track)
		{
			MainThread.BeginInvoke(DispatcherPriority.Normal, (Action)
			delegate
			{
				if (!CachedTracks.ContainsKey(track.Id))
				{
					CachedTracks[track.Id] = ViewModelFactory.CreateTrackDataViewModel(track, true);
				}
				_observableTracks.Add(CachedTracks[track.Id]);
				// Raised explicitly so bindings on Tracks re-read it; the Tracks getter also
				// merges in the track list given to the constructor.
				OnPropertyChanged("Tracks");
			});
		}

		/// <summary>
		/// Also queued to MainThread. An id with no cached view model is ignored, so a status for a
		/// track not yet added is dropped.
		/// </summary>
		public void UpdateTrackStatus(string id, string status)
		{
			MainThread.BeginInvoke(DispatcherPriority.Normal, (Action) delegate
			{
					if (!CachedTracks.ContainsKey(id))
					{
						return;
					}
					CachedTracks[id].Status = status;
			});
		}

		#region PUBLIC EVENTS
		/// <summary>
		/// Plain delegate properties rather than events, so assigning one replaces any handler set
		/// earlier.
		/// </summary>
		public Action DialogWasShown {get; set;}
		public Action AcceptButtonPressed {get; set;}
		public Action CancelButtonPressed {get; set;}
		#endregion

		/// <summary>
		/// Asks each listed track view model, including those added through AddTrack, to show its
		/// match list.
		/// </summary>
		public void ShowTrackMatches()
		{
			foreach (var track in _observableTracks)
			{
				track.ShowMatchList();
			}
		}
		
		#region PUBLIC PROPERTIES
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

		public Visibility ProgressVisibility
		{
			get { return _progressVisibility; }
			set
			{
				if (_progressVisibility == value)
					return;
				_progressVisibility = value;
				OnPropertyChanged("ProgressVisibility");
			}
		}

		public string Status
		{
			get { return _status; }
			set
			{
				if (_status == value)
					return;
				_status = value;
				OnPropertyChanged("Status");
			}
		}
		public bool ViewEnabled
		{
			get { return _viewEnabled; }
			set
			{
				if (_viewEnabled == value)
					return;
				_viewEnabled = value;
				OnPropertyChanged("ViewEnabled");
				// AcceptButtonEnabled depends on this flag, so its change is announced as well.
				OnPropertyChanged("AcceptButtonEnabled");
			}
		}
		public bool EditingEnabled
		{
			get { return _editingEnabled; }
			set
			{
				if (_editingEnabled == value)
					return;
				_editingEnabled = value;
				OnPropertyChanged("EditingEnabled");
			}
		}

		public bool AcceptButtonEnabled
		{
			// True only when both flags are set: acceptance allowed but the view disabled gives
			// false.
			get { return _acceptButtonEnabled && _viewEnabled; }
			set
			{
				if(_acceptButtonEnabled == value)
					return;
				_acceptButtonEnabled = value;
				// Enabling acceptance hides the progress indicator; disabling it again does not
				// bring the indicator back.
				if(_acceptButtonEnabled)
				{
					ProgressVisibility = Visibility.Hidden;
				}
				OnPropertyChanged("AcceptButtonEnabled");
			}
		}
		#endregion

		#region PUBLIC COMMANDS
		public ICommand CancelCommand
		{
			get
			{
				if (_cancelCommand == null)
				{
					_cancelCommand = new RelayCommand(param =>
					{
                        _buttonWasPressed = true;
						if(CancelButtonPressed != null)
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
                        _buttonWasPressed = true;
						if(AcceptButtonPressed != null)
							AcceptButtonPressed();
					});
				}
				return _acceptCommand;
			}
		}
		#endregion
	}
}
