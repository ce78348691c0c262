using System;
using System.Collections.Generic;
using MITETOR.MetaDataWPF.Data;
using MITETOR.Utils.Client.Interface;
using MITETORMetaDataLib;

namespace MITETOR.MetaDataWPF.Interface
{
	/// <summary>
	/// Runs the lookup dialog. Callbacks are settable properties rather than events, so setting one
	/// replaces whatever handler was there.
	/// </summary>
	public interface IGetMetaDataDirector : IViewDirector
	{
		// Events
		Action DialogWasShown { get; set; }
		// this action will be called when the accept button is pressed
		// this action has always been called "okPressed" and maintaining this in case hosting apps are using it
		Action AcceptButtonPressed { get; set; }
		// this action will be called when the cancel button is pressed
		// this is likely not needed, but is here because of symmetry with accept
		Action CancelButtonPressed { get; set; }
		// this action will be called when a track's new properties are ready and can be displayed
		Action<string> TrackReadyToDisplayOriginalData { get; set; }
		/// <summary>
		/// Takes the id of the track whose new data is ready.
		/// </summary>
		Action<string> TrackReadyToDisplayNewData { get; set; }
		/// <summary>
		/// Reports, by file, what kind of change happened to its properties.
		/// </summary>
		Action<string, NOSMDTrackPropertiesChangeType> PropertiesForFileHaveChanged { get; set; }

		// properties
		bool ViewEnabled { get; set; }
		bool ApplyButtonEnabled { get; set; }
		bool EditingEnabled { get; set; }
		/// <summary>
		/// Tracks are only meant to be filled into the view once this flag is true.
		/// </summary>
		bool CanStartFillingView { get; set; }

		// methods
		// form composer methods

		void ComposeView(bool showModal, System.Windows.Window owner
			, IDictionary<string, TrackData> tracks
			, IDictionary<string, string> genres);

		// add a track to the list of tracks for later display
		void AddTrack(string id, TrackData data);
		/// <summary>
		/// isNewValue tells whether the update carries looked-up data or the file's original data.
		/// </summary>
		void TrackDidUpdateProperties(string trackId, bool isNewValue);
		// update the status for all the instances of MetaDataMoveableView that have matching ids
		void UpdateTrackStatus(string id, string status);
		/// <summary>
		/// Sets the single status string for the whole dialog; per-track status goes through
		/// UpdateTrackStatus.
		/// </summary>
		void UpdateGeneralStatus(string status);
		// notify the view that the viewmodel has the properties ready to show
		void NewPropertiesAreAvailableForTrack(string trackId);
	}
}
