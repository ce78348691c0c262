/*
 * Declares the advanced info view model. Each disc-level and track-level field is exposed as an
 * IRevocablePropertyViewModel, alongside a list of track entries and the index of the selected
 * one.
 */
using System.Collections.Generic;
using MITETOR.Utils.Client.Interface;

namespace MITETOR.MetaDataWPF.ViewModel.Interfaces
{
	public interface IAdvancedInfoViewModel : IViewModel
	{
		IRevocablePropertyViewModel RecordLabel
		{
			get;
		}

		IRevocablePropertyViewModel Conductor
		{
			get;
		}

		IRevocablePropertyViewModel Composer
		{
			get;
		}

		IRevocablePropertyViewModel YearComposed
		{
			get;
		}

		IRevocablePropertyViewModel Ensemble
		{
			get;
		}

		IRevocablePropertyViewModel EnsembleType
		{
			get;
		}

		IRevocablePropertyViewModel Performer
		{
			get;
		}

		IRevocablePropertyViewModel PerformerInstrument
		{
			get;
		}

		IRevocablePropertyViewModel PerformerInstrumentType
		{
			get;
		}

		IRevocablePropertyViewModel Credits
		{
			get;
		}

		IRevocablePropertyViewModel Notes
		{
			get;
		}

		IRevocablePropertyViewModel DiscNo
		{
			get;
		}

		IRevocablePropertyViewModel TotalDiscs
		{
			get;
		}

		/// <summary>
		/// These Track-prefixed properties repeat the conductor, composer, year composed, ensemble
		/// and performer fields at track level. Record label, credits, notes and the disc numbers
		/// have no track-level counterpart here.
		/// </summary>
		IRevocablePropertyViewModel TrackConductor
		{
			get;
		}

		IRevocablePropertyViewModel TrackComposer
		{
			get;
		}

		IRevocablePropertyViewModel TrackYearComposed
		{
			get;
		}

		IRevocablePropertyViewModel TrackEnsemble
		{
			get;
		}

		IRevocablePropertyViewModel TrackEnsembleType
		{
			get;
		}

		IRevocablePropertyViewModel TrackPerformer
		{
			get;
		}

		IRevocablePropertyViewModel TrackPerformerInstrument
		{
			get;
		}

		IRevocablePropertyViewModel TrackPerformerInstrumentType
		{
			get;
		}

		/// <summary>
		/// The index is settable while Tracks is get-only, so the selection changes without
		/// replacing the list.
		/// </summary>
		int SelectedTrackIndex
		{
			get;
			set;
		}

		/// <summary>
		/// Typed as IList&lt;string&gt;, which carries no change notification in its contract.
		/// </summary>
		IList<string> Tracks
		{
			get;
		}
	}
}
