using System.Collections.Generic;
using MITETOR.MetaDataWPF.Data;
using MITETORMetaDataLib;

namespace MITETOR.MetaDataWPF.Interface
{
	/// <summary>
	/// Maps metadata keys to DiscInfo property names and back, and also carries the lookup tables
	/// for genres and role lists.
	/// </summary>
	public interface IDiscInfoPropertyMapper
	{
		IDictionary<string, string> Genres
		{
			get;
			set;
		}

		IDictionary<string, NOSMDRolelistType> RolelistTypeForInstruments
		{
			get;
			set;
		}

		IDictionary<string, NOSMDRolelistType> RolelistTypeForEnsembleTypes
		{
			get;
			set;
		}

		IList<string> MappedKeys
		{
			get;
		}

		/// <summary>
		/// The two name mappings are meant to be each other's reverse.
		/// </summary>
		string DiscInfoPropertyNameForMetaDataKey(string metadataKey);
		string MetaDataKeyForDiscInfoPropertyName(string propertyName);

		/// <summary>
		/// Gets the value of the property of discInfo that maps to the key passed in
		/// </summary>
		object GetDiscInfoPropertyValueForMetaDataKey(DiscInfo discInfo, string metadataKey);

		/// <summary>
		/// Gets the value of the property of the Advanced discInfo that maps to the key passed in
		/// </summary>
		object GetAdvancedDiscInfoPropertyValueForMetaDataKey(AdvancedDiscInfo advancedDiscInfo, string metadataKey);

		/// <summary>
		/// Copies the values from the dictionary into the discInfo passed in.
		/// </summary>
		void FillDiscInfoWithMetaDataValues(DiscInfo discInfo, IDictionary<string, object> metaDataValues);

		/// <summary>
		/// Produces the reverse of FillDiscInfoWithMetaDataValues.
		/// </summary>
		IDictionary<string, object> GenerateMetaDataDictionaryForDiscInfo(DiscInfo discInfo);
	}
}
