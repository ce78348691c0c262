namespace MITETOR.MetaDataWPF.Interface
{
	/// <summary>
	/// This Interface groups together the three methods that were kept in the NOSMD COM API
	/// </summary>
	public interface IMetaDataAccesor
	{
		/// <summary>
		/// Identifiers are metadata key strings such as those in MetaDataProperties.
		/// </summary>
		object GetMetaData(string metadataIdentifier);

		/// <summary>
		/// The value may not be written to storage until Save is called.
		/// </summary>
		void SetMetadata(string metadataIdentifier, object value);

		void Save();
	}
}
