/*
 * Maps between metadata keys and properties of the application's data objects, using PropertyInfo
 * lookups collected by reflection from AssociatedMetaData. Subclasses fill PropertyMap at
 * construction from one or more types; the base then turns a key/value dictionary into property
 * assignments and back again. Keys with no mapped property are kept in the object's
 * UnmappedProperties and returned unchanged when the dictionary is rebuilt. Cover art and genre id
 * get special handling: art is handed to the album art factory on fill and JPEG-encoded on read,
 * and genre id is found by reverse lookup in Genres. The disc and track mappers are thin typed
 * wrappers over the same base methods.
 */
using System;
using System.Linq;
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.Interface;
using System.Collections.Generic;
using MITETORMetaDataLib;
using MITETOR.MetaDataWPF.Attributes;
using System.Reflection;
using System.Windows.Media.Imaging;
using System.IO;

namespace MITETOR.MetaDataWPF.Mappers
{
	#region Abstract Base Class

	public abstract class BasePropertyMapper
	{
		#region Protected Properties

		protected IAlbumArtFactory AlbumArtFactory
		{
			get;
			set;
		}

		/// <summary>
		/// Metadata key to property; filled by AddTypesAssociatedMetaDataToMap and read by every
		/// lookup below.
		/// </summary>
		protected IDictionary<string, PropertyInfo> PropertyMap
		{
			get;
			set;
		}

		/// <summary>
		/// Genre id to genre name, searched by value when reading the genre id key.
		/// </summary>
		protected IDictionary<string, string> Genres
		{
			get;
			set;
		}

		protected IDictionary<string, NOSMDRolelistType> RolelistTypeForInstruments
		{
			get;
			set;
		}

		protected IDictionary<string, NOSMDRolelistType> RolelistTypeForEnsembleTypes
		{
			get;
			set;
		}

		#endregion

		#region Constructor

		public BasePropertyMapper(IAlbumArtFactory albumArtFactory, IDictionary<string, PropertyInfo> propertyMap, 
		IDictionary<string, string> genres, IDictionary<string, NOSMDRolelistType> rolelistTypeForInstruments, 
		IDictionary<string, NOSMDRolelistType> rolelistTypeForEnsembleTypes)
		{
			this.AlbumArtFactory = albumArtFactory;
			this.PropertyMap = propertyMap;
			this.Genres = genres;
			this.RolelistTypeForEnsembleTypes = rolelistTypeForEnsembleTypes;
			this.RolelistTypeForInstruments = rolelistTypeForInstruments;
		}

		#endregion

		#region Public Properties

		public IList<string> MappedKeys
		{
			get
			{
				// Returns a copy, so changes to the list do not affect the map.
				return this.PropertyMap.Keys.ToList();
			}
		}

		#endregion

		#region Protected Methods

		protected void AddTypesAssociatedMetaDataToMap(Type type)
		{
			var props = type.GetProperties();
			foreach (var prop in props)
			{
				var key = AssociatedMetaData.GetMetaDataKeyForProperty(prop);
				if (!string.IsNullOrEmpty(key))
				{
					// Indexer assignment lets a later type overwrite an earlier one for the same
					// key; in the constructors below the advanced type is added second and wins.
					this.PropertyMap[key] = prop;
				}
			}
		}

		protected void SetMetaDataPropertyValueForMetaDataKey(IMetaDataType obj, string metadataKey, object value)
		{
			if (obj == null || string.IsNullOrEmpty(metadataKey))
			{
				throw new ArgumentNullException();
			}

			if (this.PropertyMap.ContainsKey(metadataKey))
			{
				// Cover art bypasses the property setter and is handed to the album art factory
				// for lazy loading.
				if (metadataKey == "NMDS.MetaData.CoverArtFrontImage.0")
				{
					this.AlbumArtFactory.PrepareLazyLoadingAlbumArt(obj, value);
				}
				else
				{
					// Every mapped property is set with a string, so a non-string property makes
					// SetValue throw; a null value becomes an empty string through
					// Convert.ToString.
					string valueAsString = Convert.ToString(value);
					PropertyMap[metadataKey].SetValue(obj, valueAsString, null);
				}
			}
			else
			{
				// Keeps values for keys with no property so
				// GenerateMetaDataDictionaryForMetaDataType can return them.
				obj.UnmappedProperties[metadataKey] = value;
			}
		}

		protected string MetaDataPropertyNameForMetaDataKey(string metadataKey)
		{
			if (this.PropertyMap.ContainsKey(metadataKey))
			{
				return this.PropertyMap[metadataKey].Name;
			}
			return null;
		}

		protected string MetaDataKeyForMetaDataPropertyName(string propertyName)
		{
			// Linear scan that returns the first key whose property has this name, or null if none
			// does.
			foreach (KeyValuePair<string, PropertyInfo> kvp in this.PropertyMap)
			{
				if (kvp.Value.Name == propertyName)
				{
					return kvp.Key;
				}
			}

			return null;
		}

		protected object GetAdvancedMetaDataPropertyValueForMetaDataKey(IAdvancedMetaDataType obj, string metadataKey)
		{
			if (obj == null || string.IsNullOrEmpty(metadataKey))
			{
				throw new ArgumentNullException();
			}

			// Unlike the non-advanced getter there is no special key handling, and an unmapped key
			// throws KeyNotFoundException.
			return this.PropertyMap[metadataKey].GetValue(obj, null);
		}

		protected object GetMetaDataPropertyValueForMetaDataKey(IMetaDataType obj, string metadataKey)
		{
			if (obj == null || string.IsNullOrEmpty(metadataKey))
			{
				throw new ArgumentNullException();
			}

			if (metadataKey == "NMDS.MetaData.CoverArtFrontImage.0")
			{
				if (obj.AlbumArt == null)
				{
					return null;
				}

				// Art that has a BaseUri yields null instead of encoded bytes, so only art without
				// one is written out.
				if (obj.AlbumArt.BaseUri != null)
				{
					return null;
				}

				// Re-encodes the art as JPEG and returns the bytes, whatever format it was loaded
				// from.
				JpegBitmapEncoder encoder = new JpegBitmapEncoder();
				encoder.Frames.Add(obj.AlbumArt);
				using (MemoryStream stream = new MemoryStream())
				{
					encoder.Save(stream);
					return stream.ToArray();
				}
			}
			else if (metadataKey == "MITETOR.MetaData.GenreId")
			{
				var genreValue = obj.Genre;
				// Reverse lookup: with Genres holding "12" to "Rock" and obj.Genre "Rock", this
				// returns "12". With no match it falls through to the property map lookup.
				foreach (var genre in Genres)
				{
					if (genre.Value.Equals(genreValue))
					{
						return genre.Key;
					}
				}
			}
			// An unmapped key throws KeyNotFoundException here.
			return this.PropertyMap[metadataKey].GetValue(obj, null);
		}

		protected IDictionary<string, object> GenerateMetaDataDictionaryForMetaDataType(IMetaDataType obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException();
			}

			var dict = new Dictionary<string, object>();
			object val;

			foreach (var key in this.PropertyMap.Keys)
			{
				val = null;

				try
				{
					// A key that fails to read is skipped rather than aborting the whole
					// dictionary, and null values are left out too.
					val = GetMetaDataPropertyValueForMetaDataKey(obj, key);
				}
				catch (Exception)
				{

				}

				if (val != null)
				{
					dict[key] = val;
				}
			}

			// Unmapped values are copied last, so one that has the same key as a mapped value
			// replaces it.
			foreach (var kvp in obj.UnmappedProperties)
			{
				dict[kvp.Key] = kvp.Value;
			}

			return dict;
		}

		protected void FillMetaDataTypeWithMetaDataValues(IMetaDataType obj, IDictionary<string, object> metaDataValues)
		{
			if (obj == null || metaDataValues == null)
			{
				throw new ArgumentNullException();
			}

			foreach (string metaDataKey in metaDataValues.Keys)
			{
				// Each entry goes through the setter above, so unknown keys land in
				// UnmappedProperties instead of failing.
				SetMetaDataPropertyValueForMetaDataKey(obj, metaDataKey, metaDataValues[metaDataKey]);
			}
		}

		#endregion
	}

	#endregion

	#region DiscInfoPropertyMapper

	public class DiscInfoPropertyMapper : BasePropertyMapper, IDiscInfoPropertyMapper
	{
		/// <summary>
		/// Starts with empty genre and role list dictionaries; callers supply real ones through the
		/// public properties below.
		/// </summary>
		public DiscInfoPropertyMapper(IAlbumArtFactory albumArtFactory)
			: base(albumArtFactory, new Dictionary<string, PropertyInfo>(),
			new Dictionary<string, string>(), new Dictionary<string, NOSMDRolelistType>(), new Dictionary<string, NOSMDRolelistType>())
		{
			AddTypesAssociatedMetaDataToMap(typeof(DiscInfo));
			AddTypesAssociatedMetaDataToMap(typeof(AdvancedDiscInfo));
		}

		#region Public Properties
		/// <summary>
		/// Hides the protected base property with a public one over the same storage, so a value
		/// set here is what the genre id lookup uses.
		/// </summary>
		public new IDictionary<string, string> Genres
		{
			get
			{
				return base.Genres;
			}
			set
			{
				base.Genres = value;
			}
		}

		public new IDictionary<string, NOSMDRolelistType> RolelistTypeForInstruments
		{
			get
			{
				return base.RolelistTypeForInstruments;
			}
			set
			{
				base.RolelistTypeForInstruments = value;
			}
		}

		public new IDictionary<string, NOSMDRolelistType> RolelistTypeForEnsembleTypes
		{
			get
			{
				return base.RolelistTypeForEnsembleTypes;
			}
			set
			{
				base.RolelistTypeForEnsembleTypes = value;
			}
		}
		#endregion

		#region IDiscInfoPropertyMapper Implementation

		public string DiscInfoPropertyNameForMetaDataKey(string metadataKey)
		{
			return MetaDataPropertyNameForMetaDataKey(metadataKey);
		}

		public string MetaDataKeyForDiscInfoPropertyName(string propertyName)
		{
			return MetaDataKeyForMetaDataPropertyName(propertyName);
		}

		public object GetDiscInfoPropertyValueForMetaDataKey(DiscInfo discInfo, string metadataKey)
		{
			return GetMetaDataPropertyValueForMetaDataKey(discInfo, metadataKey);
		}

		public object GetAdvancedDiscInfoPropertyValueForMetaDataKey(AdvancedDiscInfo advancedDiscInfo, string metadataKey)
		{
			return GetAdvancedMetaDataPropertyValueForMetaDataKey(advancedDiscInfo, metadataKey);
		}

		public void FillDiscInfoWithMetaDataValues(DiscInfo discInfo, IDictionary<string, object> metaDataValues)
		{
			FillMetaDataTypeWithMetaDataValues(discInfo, metaDataValues);
		}

		public IDictionary<string, object> GenerateMetaDataDictionaryForDiscInfo(DiscInfo discInfo)
		{
			return GenerateMetaDataDictionaryForMetaDataType(discInfo);
		}

		#endregion

	}

	#endregion

	#region TrackDataPropertyMapper

	public class TrackDataPropertyMapper : BasePropertyMapper, ITrackDataPropertyMapper
	{
		/// <summary>
		/// Same construction as DiscInfoPropertyMapper, over the track types.
		/// </summary>
		public TrackDataPropertyMapper(IAlbumArtFactory albumArtFactory)
			: base(albumArtFactory, new Dictionary<string, PropertyInfo>(),
			new Dictionary<string, string>(), new Dictionary<string, NOSMDRolelistType>(), new Dictionary<string, NOSMDRolelistType>())
		{
			AddTypesAssociatedMetaDataToMap(typeof(TrackData));
			AddTypesAssociatedMetaDataToMap(typeof(AdvancedTrackData));
		}


		#region Public Properties
		public new IDictionary<string, string> Genres
		{
			get
			{
				return base.Genres;
			}
			set
			{
				base.Genres = value;
			}
		}

		public new IDictionary<string, NOSMDRolelistType> RolelistTypeForInstruments
		{
			get
			{
				return base.RolelistTypeForInstruments;
			}
			set
			{
				base.RolelistTypeForInstruments = value;
			}
		}

		public new IDictionary<string, NOSMDRolelistType> RolelistTypeForEnsembleTypes
		{
			get
			{
				return base.RolelistTypeForEnsembleTypes;
			}
			set
			{
				base.RolelistTypeForEnsembleTypes = value;
			}
		}
		#endregion

		#region ITrackDataPropertyMapper Implementation

		public string TrackDataPropertyNameForMetaDataKey(string metadataKey)
		{
			return MetaDataPropertyNameForMetaDataKey(metadataKey);
		}

		public string MetaDataKeyForTrackDataPropertyName(string propertyName)
		{
			return MetaDataKeyForMetaDataPropertyName(propertyName);
		}

		public void SetTrackDataPropertyValueForMetaDataKey(TrackData trackData, string metadataKey, object value)
		{
			SetMetaDataPropertyValueForMetaDataKey(trackData, metadataKey, value);
		}

		public object GetTrackDataPropertyValueForMetaDataKey(TrackData trackData, string metadataKey)
		{
			return GetMetaDataPropertyValueForMetaDataKey(trackData, metadataKey);
		}

		public object GetAdvancedTrackDataPropertyValueForMetaDataKey(AdvancedTrackData advancedTrackData, string metadataKey)
		{
			return GetAdvancedMetaDataPropertyValueForMetaDataKey(advancedTrackData, metadataKey);
		}

		public void FillTrackDataWithMetaDataValues(TrackData trackData, IDictionary<string, object> metaDataValues)
		{
			FillMetaDataTypeWithMetaDataValues(trackData, metaDataValues);
		}

		public IDictionary<string, object> GenerateMetaDataDictionaryForTrackData(TrackData trackData)
		{
			return GenerateMetaDataDictionaryForMetaDataType(trackData);
		}

		#endregion
	}

	#endregion
}
