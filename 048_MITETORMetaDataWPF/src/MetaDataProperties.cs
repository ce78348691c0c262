/*
 * Defines the string keys for extended metadata fields such as conductor, ensemble, disc numbering
 * and compilation. Every value starts with the MITETOR.MetaData. prefix.
 */
namespace MITETOR.MetaDataWPF
{
	public static class MetaDataProperties
	{
		public const string Conductor = "MITETOR.MetaData.Conductor";
		public const string Composer = "MITETOR.MetaData.Composer";
		public const string YearComposed = "MITETOR.MetaData.YearComposed";
		/// <summary>
		/// After the prefix, these five keys match the property names of IAdvancedMetaDataType.
		/// </summary>
		public const string Ensemble = "MITETOR.MetaData.Ensemble";
		public const string EnsembleType = "MITETOR.MetaData.EnsembleType";
		public const string Performer = "MITETOR.MetaData.Performer";
		public const string PerformerInstrument = "MITETOR.MetaData.PerformerInstrument";
		public const string PerformerInstrumentType = "MITETOR.MetaData.PerformerInstrumentType";
		public const string RecordLabel = "MITETOR.MetaData.RecordLabel";
		public const string Credits = "MITETOR.MetaData.Credits";
		public const string Notes = "MITETOR.MetaData.Notes";
		/// <summary>
		/// The constant names DiscNo and TotalDiscs differ from their key text, which reads
		/// DiscNumberInSet and TotalDiscNumberInSet. Any matching against stored keys must use the
		/// value, not the constant name.
		/// </summary>
		public const string DiscNo = "MITETOR.MetaData.DiscNumberInSet";
		public const string TotalDiscs = "MITETOR.MetaData.TotalDiscNumberInSet";
		public const string GenreId = "MITETOR.MetaData.GenreId";
		public const string Compilation = "MITETOR.MetaData.Compilation";
	}
}
