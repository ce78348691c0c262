/*
 * Plain data holder for the disc: each string property carries two attributes. AssociatedMetaData
 * names its metadata key, which GetMetaDataKeyForProperty reads from the property's PropertyInfo.
 * The revocable attribute marks it as an editable value shown in a text or combo box. No logic
 * lives here, so adding a field means adding the property together with both attributes.
 */
using MITETOR.MetaDataWPF.Attributes;
using MITETOR.MetaDataWPF.Interface;

namespace MITETOR.MetaDataWPF.Data
{
	/// <summary>
	/// The classical credits of a disc and its set, label, credits and notes.
	/// </summary>
	public class AdvancedDiscInfo : IAdvancedMetaDataType
	{
		/// <summary>
		/// RecordLabel, Credits, Notes, DiscNo and TotalDiscs appear only on the disc type;
		/// AdvancedTrackData does not have them.
		/// </summary>
		[AssociatedMetaData(MetaDataProperties.RecordLabel)]
		[IsRevocablePropertyControlRevocableProperty]
		public string RecordLabel { get; set; }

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
		/// Only EnsembleType, PerformerInstrument and PerformerInstrumentType set
		/// HasPropertyValuesType, naming the list their values come from. The other properties
		/// leave it unset.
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

		[AssociatedMetaData(MetaDataProperties.Credits)]
		[IsRevocablePropertyControlRevocableProperty]
		public string Credits { get; set; }

		[AssociatedMetaData(MetaDataProperties.Notes)]
		[IsRevocablePropertyControlRevocableProperty]
		public string Notes { get; set; }

		/// <summary>
		/// DiscNo and TotalDiscs are plain strings like the rest, so no numeric form or range is
		/// checked here.
		/// </summary>
		[AssociatedMetaData(MetaDataProperties.DiscNo)]
		[IsRevocablePropertyControlRevocableProperty]
		public string DiscNo { get; set; }

		[AssociatedMetaData(MetaDataProperties.TotalDiscs)]
		[IsRevocablePropertyControlRevocableProperty]
		public string TotalDiscs { get; set; }
	}
}
