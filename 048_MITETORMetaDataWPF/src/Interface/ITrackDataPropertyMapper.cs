using System.Collections.Generic;
using MITETOR.MetaDataWPF.Data;
using MITETORMetaDataLib;

namespace MITETOR.MetaDataWPF.Interface
{
	/// <summary>
	/// This interface is used to map MetaData Keys to the TrackData data transfer object
	/// </summary>
	public interface ITrackDataPropertyMapper 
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
		// takes a trackdata object and a key and value for a trackdata property and sets the trackdata property to the value
		// throws a TrackDataTransferException if something goes wrong
		void SetTrackDataPropertyValueForMetaDataKey(TrackData trackData, string metadataKey, object value);
		// takes a key for a track data property and returns the key for the trackdata that points to the property.
		// the trackdata object has some properties named the same as the keys, but not all.  I wanted to reduce as
		// much as possible the coupling between the trackdata object and the keys to make it more portable.
		string TrackDataPropertyNameForMetaDataKey(string metadataKey);
		// the reverse
		string MetaDataKeyForTrackDataPropertyName(string propertyName);
		// get the value from the trackdata property pointed to by the metadata key fed in
		// throws a TrackDataTransferException if something goes wrong
		object GetTrackDataPropertyValueForMetaDataKey(TrackData trackData, string metadataKey);
		// get the value from the advanced trackdata property pointed to by the metadata key fed in
		// throws a TrackDataTransferException if something goes wrong
		object GetAdvancedTrackDataPropertyValueForMetaDataKey(AdvancedTrackData advancedTrackData, string metadataKey);
		// populate the trackdata object fed in with the metadata values in the dictionary
		void FillTrackDataWithMetaDataValues(TrackData trackData, IDictionary<string, object> metaDataValues);
		// create a dictionary of metadata values from the trackdata object fed in
		IDictionary<string, object> GenerateMetaDataDictionaryForTrackData(TrackData trackData);
	}
}
