using System;
using System.Collections.ObjectModel;
using System.Linq;
using MITETOR.Utils.Client.Interface;
using System.Windows.Input;
using System.Windows;

namespace MITETOR.MetaDataWPF.ViewModel.Interfaces
{
	public interface IGetMetaDataViewModel : IViewModel
	{
		// Events
		// this action will be called once, when the view is created
		Action DialogWasShown { get; set; }
		// this action will be called when the accept button is pressed
		// this action has always been called "okPressed" and maintaining this in case hosting apps are using it
		Action AcceptButtonPressed { get; set; }
		// this action will be called when the cancel button is pressed
		// this is likely not needed, but is here because of symmetry with accept
		Action CancelButtonPressed { get; set; }

		// Properties
		ObservableCollection<ITrackDataViewModel> Tracks
		{
			get;
		}

		/// <summary>
		/// This property is from the old design, where a single status string 
		/// was used to indivate the app status.  We now support multiple statuses
		/// for each item of the status list we are listing.
		/// </summary>
		string Status
		{
			get;
			set;
		}

		// stateproperties
		/// <summary>
		/// Gets or sets a value indicating whether the fasade view's views are enalbed.
		/// </summary>
		/// <value><c>true</c> if view enabled; otherwise, <c>false</c>.</value>
		bool ViewEnabled
		{
			get;
			set;
		}

		bool EditingEnabled
		{
			get;
			set;
		}

		bool AcceptButtonEnabled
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

		/// <summary>
		/// Shows or hides the progress indicator while lookups run.
		/// </summary>
		Visibility ProgressVisibility
		{
			get;
			set;
		}

		// Operations
		/// <summary>
		/// This operation will force the view to present the match list view
		/// </summary>
		void ShowTrackMatches();
	}
}
