/*
 * Backs the disc metadata editing dialog. It wraps a DiscInfo and builds per-track view models
 * through the factory on the first read of Tracks, keeping them in a cache keyed by track id.
 * Button presses become the Accept, Cancel and Advanced events. The compilation flag ties disc and
 * tracks together: on a non-compilation disc, track artists are locked and follow the disc artist
 * whenever the disc view model reports an Artist change. Closing the view without pressing one of
 * the three buttons raises CancelButtonPressed.
 */
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace MITETOR.MetaDataWPF.ViewModel
{
	public class EditMetaDataViewModel : Utils.Client.Abstract.ViewModelBase, IEditMetaDataViewModel
	{
		#region PUBLIC PROPERTIES
		public DiscInfo RawDiscInfo { get; set; }
		#endregion

		#region PROPERTIES
		/// <summary>
		/// Track view models keyed by track id, so repeated reads of Tracks reuse the same
		/// instances and keep their edits.
		/// </summary>
		private IDictionary<string, ITrackDataViewModel> CachedTracks { get; set; }
		private ObservableCollection<ITrackDataViewModel> _observableTracks;
		private IViewModelFactory ViewModelFactory { get; set; }
		private ICommand _acceptCommand;
		private ICommand _cancelCommand;
		private ICommand _advancedCommand;
		private bool _advancedInfoExpanded;
		private IDictionary<string, IList<string>> InstrumentMap { get; set; }
		/// <summary>
		/// Set by all three commands; ViewDidClose reads it to treat a close with no button press
		/// as a cancel.
		/// </summary>
		private bool _buttonWasPressed;
		#endregion


		public EditMetaDataViewModel(IViewModelFactory viewModelFactory, DiscInfo discInfo, IDictionary<string, IList<string>> instruments)
		{
			_observableTracks = new ObservableCollection<ITrackDataViewModel>();
			_buttonWasPressed = false;
			ViewModelFactory = viewModelFactory;
			RawDiscInfo = discInfo;
			CachedTracks = new Dictionary<string, ITrackDataViewModel>();
			AdvancedInfoExpanded = false;
			InstrumentMap = instruments;
			WillSubmitToGN = true;
		}

		/// <summary>
		/// A close through the window itself leaves _buttonWasPressed false, so CancelButtonPressed
		/// fires here; after Accept, Cancel or Advanced it does not fire a second time.
		/// </summary>
		public override void ViewDidClose()
		{
			base.ViewDidClose();
			DiscInfo.ViewDidClose();
			if (!_buttonWasPressed && CancelButtonPressed != null)
				CancelButtonPressed();
		}

		#region EVENTS
		public event System.Action AcceptButtonPressed;
		public event System.Action CancelButtonPressed;
		public event System.Action AdvancedButtonPressed;

		#endregion
		
		#region PUBLIC PROPERTIES
		/// <summary>
		/// Walks RawDiscInfo.Tracks on every read, creating a view model only for ids not yet
		/// cached and appending each one to the collection once, so a second read adds nothing. Two
		/// tracks with the same id share one view model. New track artists are editable only on a
		/// compilation, and track titles are forced non-editable.
		/// </summary>
		public ObservableCollection<ITrackDataViewModel> Tracks
		{
			get
			{
				foreach (var track in RawDiscInfo.Tracks)
				{
					if (!CachedTracks.ContainsKey(track.Id))
					{
						CachedTracks[track.Id] = ViewModelFactory.CreateTrackDataViewModel(track, false);
						CachedTracks[track.Id].Artist.ForceNonEditable = !IsCompilation;
						CachedTracks[track.Id].Track.ForceNonEditable = true;
					}
					if (!_observableTracks.Contains(CachedTracks[track.Id]))
						_observableTracks.Add(CachedTracks[track.Id]);
				}
				return _observableTracks;
			}
		}

		/// <summary>
		/// The getter always returns null. Setting a track marks the cached entry with the matching
		/// id as selected and clears every other entry; a null value leaves the selection as it is.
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

		/// <summary>
		/// Each read asks the factory for a disc view model over RawDiscInfo and subscribes
		/// DiscInfoPropertyChanged to it, so artist edits made there reach the cached tracks.
		/// </summary>
		public IDiscInfoViewModel DiscInfo
		{
			get 
			{ 
				var discInfoViewModel = ViewModelFactory.CreateDiscInfoViewModel(RawDiscInfo); 
				discInfoViewModel.DiscInfoPropertyChanged += DiscInfoPropertyChanged;
				return discInfoViewModel;
			}
		}
		public IAdvancedInfoViewModel AdvancedInfo
		{
			get { return ViewModelFactory.CreateAdvancedInfoViewModel(RawDiscInfo, InstrumentMap); }
		}

		/// <summary>
		/// Uses Hidden rather than Collapsed, so the track list keeps its layout space while the
		/// advanced panel is expanded.
		/// </summary>
		public Visibility TrackListVisibility
		{
			get { return AdvancedInfoExpanded ? Visibility.Hidden : Visibility.Visible; }
		}

		public bool AdvancedInfoExpanded
		{
			get { return _advancedInfoExpanded; }
			set
			{
				if (_advancedInfoExpanded == value)
					return;
				_advancedInfoExpanded = value;
				// TrackListVisibility is derived from this flag, so its change is announced as
				// well.
				OnPropertyChanged("TrackListVisibility");
				OnPropertyChanged("AdvancedInfoExpanded");
			}
		}

		/// <summary>
		/// Writes straight through to RawDiscInfo and updates artist editability on the tracks
		/// already cached; tracks created later pick the flag up in the Tracks getter.
		/// </summary>
		public bool IsCompilation
		{
			get { return RawDiscInfo.Compilation; }
			set
			{
				if (RawDiscInfo.Compilation == value)
					return;

				RawDiscInfo.Compilation = value;

				foreach (var trackId in CachedTracks.Keys)
				{
					CachedTracks[trackId].Artist.ForceNonEditable = !value;
				}
			}
		}

		public bool WillSubmitToGN { get; set; }
		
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
					_acceptCommand = new RelayCommand((param) =>
					{
                        _buttonWasPressed = true;
						if (AcceptButtonPressed != null)
							AcceptButtonPressed();
					});
				}
				return _acceptCommand;
			}
		}

		public ICommand AdvancedCommand
		{
			get
			{
				if (_advancedCommand == null)
				{
					_advancedCommand = new RelayCommand((param) =>
					{
                        _buttonWasPressed = true;
						if (AdvancedButtonPressed != null)
							AdvancedButtonPressed();

					});
				}

				return _advancedCommand;
			}
		}
		#endregion

		#region PRIVATES
		/// <summary>
		/// Only an Artist change on a non-compilation disc is passed on. Every cached track's
		/// artist is then overwritten with the disc artist and refreshed, so setting the disc
		/// artist to X puts X on all tracks. On a compilation, track artists are left as they were
		/// edited.
		/// </summary>
		private void DiscInfoPropertyChanged(string propertyName)
		{
			if (!RawDiscInfo.Compilation)
			{
				if (propertyName == "Artist")
				{
					foreach (var trackId in CachedTracks.Keys)
					{
						CachedTracks[trackId].Artist.Value = RawDiscInfo.Artist;
						CachedTracks[trackId].Refresh("Artist");
					}
				}
			}
		}
		#endregion
	}
}
