/*
 * Declares the view model for editing disc metadata. It holds the raw DiscInfo and exposes track,
 * disc and advanced info view models for binding. It also carries state flags such as compilation
 * and GN submission, plus accept, cancel and advanced commands paired with matching events.
 */
using System;
using System.Collections.ObjectModel;
using MITETOR.Utils.Client.Interface;
using System.Windows;
using System.Windows.Input;
using MITETOR.MetaDataWPF.Data;

namespace MITETOR.MetaDataWPF.ViewModel.Interfaces
{
	public interface IEditMetaDataViewModel : IViewModel
	{
		// Events
		event Action AcceptButtonPressed;
		event Action CancelButtonPressed;
		event Action AdvancedButtonPressed;

		// Properties
		DiscInfo RawDiscInfo
		{
			get;
			set;
		}

		ObservableCollection<ITrackDataViewModel> Tracks
		{
			get;
		}
		
		IAdvancedInfoViewModel AdvancedInfo
		{
			get;
		}

		IDiscInfoViewModel DiscInfo
		{
			get;
		}

		// state properties
		Visibility TrackListVisibility
		{
			get;
		}

		bool AdvancedInfoExpanded
		{
			get;
			set;
		}

		bool IsCompilation
		{
			get;
			set;
		}

		bool WillSubmitToGN
		{
			get;
			set;
		}

		/// <summary>
		/// SelectedTrack is typed as the concrete TrackDataViewModel, while Tracks holds
		/// ITrackDataViewModel items. Assigning an item from Tracks to it therefore needs a cast.
		/// </summary>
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

		ICommand AdvancedCommand
		{
			get;
		}
	}
}
