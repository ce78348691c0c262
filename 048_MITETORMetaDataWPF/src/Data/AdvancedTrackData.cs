/*
 * Per-track counterpart of AdvancedDiscInfo: the same eight shared properties, with the same
 * metadata keys and value lists, but without the disc-level label, credits, notes and disc
 * numbers.
 */
using MITETOR.MetaDataWPF.Attributes;
using MITETOR.MetaDataWPF.Interface;

namespace MITETOR.MetaDataWPF.Data
{
	/// <summary>
	/// The classical credits of one track.
	/// </summary>
	public class AdvancedTrackData : IAdvancedMetaDataType
	{
		[AssociatedMetaData(MetaDataProperties.Composer)]
		[IsRevocablePropertyControlRevocableProperty]
		public string Composer { get; set; }

		[AssociatedMetaData(MetaDataProperties.Conductor)]
		[IsRevocablePropertyControlRevocableProperty]
		public string Conductor { get; set; }

		[AssociatedMetaData(MetaDataProperties.YearComposed)]
		[IsRevocablePropertyControlRevocableProperty]
		public string YearComposed { get; set; }

		[AssociatedMetaData(MetaDataProperties.Ensemble)]
		[IsRevocablePropertyControlRevocableProperty]
		public string Ensemble { get; set; }

		/// <summary>
		/// The three list-backed properties name the same value lists as on the disc type, so one
		/// metadata key is edited against one list for both disc and track.
		/// </summary>
		[AssociatedMetaData(MetaDataProperties.EnsembleType)]
		[IsRevocablePropertyControlRevocableProperty(HasPropertyValuesType = PropertyValuesType.EnsembleTypes)]
		public string EnsembleType { get; set; }

		[AssociatedMetaData(MetaDataProperties.Performer)]
		[IsRevocablePropertyControlRevocableProperty]
		public string Performer { get; set; }

		[AssociatedMetaData(MetaDataProperties.PerformerInstrument)]
		[IsRevocablePropertyControlRevocableProperty(HasPropertyValuesType = PropertyValuesType.Instruments)]
		public string PerformerInstrument { get; set; }

		[AssociatedMetaData(MetaDataProperties.PerformerInstrumentType)]
		[IsRevocablePropertyControlRevocableProperty(HasPropertyValuesType = PropertyValuesType.InstrumentTypes)]
		public string PerformerInstrumentType { get; set; }
	}
}
