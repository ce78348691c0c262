/*
 * Declares the song edit view model: a track collection, a settable selected track, and accept and
 * cancel commands with matching events.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace MITETOR.MetaDataWPF.ViewModel.Interfaces
{
	public interface IEditSongViewModel
	{
		// Events
		event Action AcceptButtonPressed;
		event Action CancelButtonPressed;

		// Properties
		ObservableCollection<ITrackDataViewModel> Tracks
		{
			get;
		}
		TrackDataViewModel SelectedTrack
		{
			get;
			set;
		}

		// commands
		ICommand AcceptCommand
		{
			get;
		}

		ICommand CancelCommand
		{
			get;
		}
	}
}
